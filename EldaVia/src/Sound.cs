/*
 * Plays a WAV stream synchronously, so the caller waits until playback ends.
 */
using System.Media;

namespace EldaVia;

internal class Sound
{
    private static System.Media.SoundPlayer player;

    public static void PlayWav(Stream p_wav)
    {

        player = new SoundPlayer(p_wav);
        player.PlaySync();
    }

}
