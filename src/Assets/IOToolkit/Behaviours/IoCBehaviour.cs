/*
 * On Awake, keeps its GameObject alive across scene loads and has the subclass register its
 * services into SimpleIoc.Default.
 */
using Assets.IOToolkit.Ioc;
using UnityEngine;

namespace Assets.IOToolkit.Behaviours
{
    public abstract class IoCBehaviour : MonoBehaviour
    {
        protected void Awake()
        {
            DontDestroyOnLoad(gameObject);
            RegisterServices(SimpleIoc.Default);
        }

        protected abstract void RegisterServices(SimpleIoc container);
    }
}
