/*
 * Declares sound hooks for errors, mouse clicks, goals, and starting or stopping match sound.
 */
namespace ELBELIA.RT.Services.Sound
{
    public interface IGameSoundService
    {
        void PlayErrorSound();

        void PlayMouseClickSound();

        void PlayMatchSound();

        void StopMatchSound();

        void PlayGoalSound();
    }
}
