/*
 * Plays the game's WAV sound effects from application resources and ignores every play call while
 * the Sound setting is off. One shared instance holds the looping match player. Error and goal
 * sounds use a new SoundPlayer on each call, and mouse clicks play through NAudio on a pool
 * thread.
 */
using System.Media;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ELBELIA.RT.Services;
using NAudio.Wave;

namespace ELBELIA.Services
{
    public class GameSoundService : RT.Services.Sound.IGameSoundService
    {
        public static GameSoundService Instance { get; } = new GameSoundService();
        private readonly SoundPlayer _matchSoundPlayer;

        public GameSoundService()
        {
            var matchSoundStream = new System.Uri("/Resources/Sounds/Match.wav", System.UriKind.RelativeOrAbsolute);
            // Loaded once in the constructor, so PlayMatchSound and StopMatchSound act on the same
            // player.
            _matchSoundPlayer = new SoundPlayer(Application.GetResourceStream(matchSoundStream).Stream);
        }

        public void PlayErrorSound()
        {
            if (!GameSettingsService.Sound)
            {
                return;
            }
            
            var stream = new System.Uri("/Resources/Sounds/Error.wav", System.UriKind.RelativeOrAbsolute);
            var player = new SoundPlayer(Application.GetResourceStream(stream).Stream);
            player.Play();
        }

        public void PlayMouseClickSound()
        {
            if (!GameSettingsService.Sound)
            {
                return;
            }
            
            // Runs off the caller's thread because the loop below waits for playback to finish
            // before the reader and output are disposed.
            Task.Run(() =>
            {
                var stream = new System.Uri("/Resources/Sounds/MouseClick.wav", System.UriKind.RelativeOrAbsolute);
                using (var reader = new WaveFileReader(Application.GetResourceStream(stream).Stream))
                using (var player = new WaveOutEvent())
                {
                    player.Init(reader);
                    player.Play();
                    // Polls every 10 ms; disposing while the sound is still playing would cut the
                    // click short.
                    while (player.PlaybackState == PlaybackState.Playing)
                    {
                        Thread.Sleep(10);
                    }
                }
            });
        }

        public void PlayMatchSound()
        {
            if (!GameSettingsService.Sound)
            {
                return;
            }
            
            // Repeats until StopMatchSound is called.
            _matchSoundPlayer.PlayLooping();
        }

        public void StopMatchSound()
        {
            // Has no Sound check, so the loop still stops if sound was turned off during a match.
            _matchSoundPlayer.Stop();
        }

        public void PlayGoalSound()
        {
            if (!GameSettingsService.Sound)
            {
                return;
            }
            
            var stream = new System.Uri("/Resources/Sounds/Goal.wav", System.UriKind.RelativeOrAbsolute);
            var player = new SoundPlayer(Application.GetResourceStream(stream).Stream);
            player.Play();
        }
    }
}
