/*
 * Shows and hides a loading screen; each call returns a YieldInstruction that a coroutine can wait
 * on.
 */
using UnityEngine;

namespace Assets.Scripts.Services
{
    public interface ILoadingService
    {
        YieldInstruction ShowLoading();
        YieldInstruction HideLoading();
    }
}
