/*
 * Records, in a list reached through a static instance, every ObstacleBase whose Item-tagged
 * collider enters this trigger, searching the collider's object and its ancestors.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomET;

namespace SolbeTro
{
	public class ObsCheck : MonoBehaviour
    {
        public static ObsCheck Instance = null;

        public List<ObstacleBase> ObstacleList;

        void Awake()
        {
            Instance = this;
            ObstacleList = new List<ObstacleBase>();
        }

        void OnTriggerEnter(Collider col)
        {
            ObstacleBase obstacle = null;
            if (col.CompareTag("Item"))
            {
                if ((obstacle= col.transform.GetComponentInParent<ObstacleBase>())!=null)
                {
                    // Added on every entry with no duplicate check and no removal here, so one
                    // obstacle can appear more than once.
                    ObstacleList.Add(obstacle);
                }
            }
        }
    }
}
