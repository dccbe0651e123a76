// Replacement for the movement asset's splineMove (SWS): on StartMove, moves its object at a speed
// from where it stands to waypoint startPoint, then on along the children of pathContainer, and
// stops at the last one.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        /// Set as the asset's inspector does.
        public Transform pathContainer;
        public float speed = 5;
        public int startPoint;
        int next = -1;

        public void StartMove () => next = startPoint;

        void Update ()
        {
            if (next < 0 || next >= pathContainer.childCount) return;
            var way = pathContainer.children[next].position - transform.position;
            float step = speed * Time.deltaTime;
            if (way.magnitude > step)
            {
                transform.position += way * (step / way.magnitude);
                return;
            }
            transform.position += way;
            next++;
        }
    }
}
