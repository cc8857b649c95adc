/*
 * Audio operations for sound effects, for loops that can be paused together, and for menu or
 * in-game music with a fade out.
 */
namespace Assets.Scripts.Services
{
    public interface IAudioService
    {
        void PlaySfx(Sfx sfx, bool randomPitch = true);
        void StartLoop(Sfx sfx);
        void StopLoop(Sfx sfx);
        void PauseLoops();
        void ResumeLoops();
        void PlayMenuMusic();
        void PlayInGameMusic();
        void FadeMusic();
        void UpdateSoundEffects();
    }
}
