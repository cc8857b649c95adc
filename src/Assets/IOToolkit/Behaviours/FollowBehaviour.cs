/*
 * Each frame moves this object straight toward ToFollow at Speed units per second without
 * overshooting, and stays put while ToFollow is null.
 */
using UnityEngine;

namespace Assets.IOToolkit.Behaviours
{
    public class FollowBehaviour : MonoBehaviour
    {
        public GameObject ToFollow;
        public float Speed;

        private void Update()
        {
            if (ToFollow == null)
            {
                return;
            }
            transform.position = Vector3.MoveTowards(transform.position, ToFollow.transform.position, Speed * Time.deltaTime);
        }
    }
}
