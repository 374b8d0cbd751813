using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace MoneyRunner
{
    /// <summary>
    /// Sound effects and the level music. A level has two looping tracks that play together: the
    /// land track and the underwater track, and the volume moves between them as the player goes
    /// in and out of water. Like the textures, the WAV files are read straight from the package
    /// through TitleContainer.
    /// </summary>
    public static class AudioHandler
    {
        /// <summary>
        /// Seconds a track takes to go from silent to full volume or back.
        /// </summary>
        const float fadeTime = 1f;

        static Dictionary<string, SoundEffect> soundEffects = new Dictionary<string, SoundEffect>();
        static Dictionary<string, SoundEffect> tracks = new Dictionary<string, SoundEffect>();

        static string levelTrackName;
        static string levelTrackUnderWaterName;

        internal static SoundEffectInstance levelMusic;
        internal static SoundEffectInstance levelMusicUnderWater;

        /// <summary>
        /// While set, both tracks fade toward silence. Starting the music clears it.
        /// </summary>
        public static bool fadeOut;

        public static void InitializeAudioHandler(ContentManager Content)
        {
            string[] names = { "female-voice-au", "female-voice-au2", "female-voice-ah", "step", "jump", "catchMoney", "catchHeart", "water-bouble-plop", "water-swim-move", "player-bouble-plop" };
            foreach (string name in names)
            {
                soundEffects[name] = loadSound("Content/Sounds/" + name + ".wav");
            }
        }

        static SoundEffect loadSound(string path)
        {
            using (Stream stream = TitleContainer.OpenStream(path))
            {
                return SoundEffect.FromStream(stream);
            }
        }

        public static void playSoundEffect(string name)
        {
            soundEffects[name].Play();
        }

        public static void setLevelTrack(string name)
        {
            levelTrackName = name;
        }

        public static void setLevelTrackUnderWater(string name)
        {
            levelTrackUnderWaterName = name;
        }

        static SoundEffectInstance startTrack(string name, float volume)
        {
            if (!tracks.ContainsKey(name))
            {
                tracks[name] = loadSound("Content/Music/" + name + ".wav");
            }
            SoundEffectInstance track = tracks[name].CreateInstance();
            track.IsLooped = true;
            track.Volume = volume;
            track.Play();
            return track;
        }

        public static void playLevelMusic()
        {
            stopLevelMusic();
            fadeOut = false;
            levelMusic = startTrack(levelTrackName, 1f);
            levelMusicUnderWater = startTrack(levelTrackUnderWaterName, 0f);
        }

        public static void updateLevelMusicVolume(GameTime gameTime, bool isInFluid)
        {
            // Read once: a dialog answer may stop the music from another thread meanwhile.
            SoundEffectInstance land = levelMusic;
            SoundEffectInstance water = levelMusicUnderWater;
            if (land == null || water == null)
            {
                return;
            }
            float step = (float)gameTime.ElapsedGameTime.TotalSeconds / fadeTime;
            float landTarget = fadeOut || isInFluid ? 0f : 1f;
            float waterTarget = !fadeOut && isInFluid ? 1f : 0f;
            land.Volume = MathHelper.Clamp(landTarget, land.Volume - step, land.Volume + step);
            water.Volume = MathHelper.Clamp(waterTarget, water.Volume - step, water.Volume + step);
        }

        public static void stopLevelMusic()
        {
            if (levelMusic != null)
            {
                levelMusic.Stop();
                levelMusic.Dispose();
                levelMusic = null;
            }
            if (levelMusicUnderWater != null)
            {
                levelMusicUnderWater.Stop();
                levelMusicUnderWater.Dispose();
                levelMusicUnderWater = null;
            }
        }
    }
}
