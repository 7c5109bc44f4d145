namespace SolbeTro
{
    /// <summary>
    /// 一件穿着的装扮：部位（1 头, 2 身体, 3 手, 4 脚）和模型节点名
    /// </summary>
    public class DressInfo
    {
        public int partType;
        public string model;
    }
}
