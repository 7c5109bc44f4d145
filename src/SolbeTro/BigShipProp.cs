/*
 * Adds no behaviour of its own: its Start and Update are empty.
 */
namespace SolbeTro
{
    /// <summary>
    /// 吃到大船道具
    /// </summary>
    public class BigShipProp : PropsBase
    {
        void Start()
        {

        }

        void Update()
        {

        }

    }
}
