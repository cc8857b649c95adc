/*
 * Stops the bunny at two side walls and a floor, and tells it when it first touches one of them.
 * Each fixed step checks the floor first, then the walls, snaps the bunny onto the panel it
 * reached and zeroes the velocity component pointing into it. An OnCollisionEnter2D is sent only
 * when the touched panel differs from the one in the previous step.
 */
using Assets;
using UnityEngine;

namespace Example
{
    // The level's two walls and bottom panel, for the physics engine that is not rebuilt here: the bunny is stopped
    // at them and the contact is reported to it, as Unity's physics would.
    public class PanelContacts : MonoBehaviour
    {
        /// <summary>
        /// The bunny is kept inside -WallX..WallX horizontally and at or above BottomY.
        /// </summary>
        public float WallX = 1.6f;
        public float BottomY = -4.5f;

        private GameObject _left;
        private GameObject _right;
        private GameObject _bottom;
        /// <summary>
        /// The panel touched in the last step, or null; staying on one panel sends no repeated
        /// contact.
        /// </summary>
        private GameObject _touching;

        private void Awake()
        {
            // The panels are empty, tagged objects under this one; they exist so a contact can
            // name which panel was hit.
            _left = Panel("Left");
            _right = Panel("Right");
            _bottom = Panel("Bottom");
        }

        private GameObject Panel(string panelName)
        {
            var panel = new GameObject(panelName);
            panel.tag = "Panels";
            panel.transform.SetParent(transform);
            return panel;
        }

        private void FixedUpdate()
        {
            var player = GetComponentInChildren<PlayerBehaviour>();
            if (player == null)
            {
                return;
            }
            var body = player.GetComponent<Rigidbody2D>();
            var position = player.transform.position;
            GameObject panel = null;
            // The floor wins over a wall and counts only while falling or resting. For example, y
            // -4.7 with vertical velocity -2 snaps to -4.5 with vertical velocity 0.
            if (position.y <= BottomY && body.velocity.y <= 0)
            {
                panel = _bottom;
                player.transform.position = new Vector3(position.x, BottomY);
                body.velocity = new Vector2(body.velocity.x, 0);
            }
            else if (Mathf.Abs(position.x) >= WallX && position.x * body.velocity.x >= 0)
            {
                panel = position.x < 0 ? _left : _right;
                player.transform.position = new Vector3(position.x < 0 ? -WallX : WallX, position.y);
                body.velocity = new Vector2(0, body.velocity.y);
            }
            if (panel != null && panel != _touching)
            {
                player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(panel));
            }
            _touching = panel;
        }
    }
}
