/*
 * Scales the playback rate of every sprite animation in the list by one speed factor, so the swim
 * cycle keeps pace with the bear's movement.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    public class BearSwim2DAnim : MonoBehaviour
    {
        public List<UGUISpriteAnimation> anim;
        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {

        }

        public void SetSpeed(float speed)
        {
            for (int i = 0; i < anim.Count; i++)
            {
                // The rate is 10 FPS per unit of speed; LoadingGame passes rate × 0.4, so rates 1
                // to 4 give 4 to 16 FPS.
                anim[i].FPS = 10f * speed;
            }
        }
    }
}
