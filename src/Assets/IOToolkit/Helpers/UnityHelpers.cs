/*
 * Small GameObject and Color extensions: fetch or add a component, reparent, list direct children,
 * and replace a color's alpha as a fraction or a percentage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.IOToolkit.Helpers
{
    public static class GameObjectHelpers
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            // Unity's overloaded != treats a destroyed component as null, so a new one is added in
            // its place; ?? would skip that check.
            return component != null ? component : gameObject.AddComponent<T>();
        }

        public static void AddParent(this GameObject child, GameObject parent)
        {
            // worldPositionStays true keeps the child's world pose; the UI variant keeps its local
            // values so it lays out relative to the new parent.
            child.transform.SetParent(parent.transform, true);
        }

        public static void AddUiToParent(this GameObject child, GameObject parent)
        {
            child.transform.SetParent(parent.transform, false);
        }

        public static List<GameObject> GetChildren(this GameObject gameObject)
        {
            var children = new List<GameObject>();
            // Enumerating a Transform yields only direct children, and collecting them lets
            // callers reparent or destroy while iterating.
            foreach (Transform child in gameObject.transform)
            {
                children.Add(child.gameObject);
            }
            return children;
        }
    }

    public static class ColorHelpers
    {
        public static Color WithAlpha(this Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }

        public static Color WithAlphaPercentage(this Color color, float percentage)
        {
            // Example: 50 gives an alpha of 0.5.
            return color.WithAlpha(percentage / 100f);
        }
    }
}
