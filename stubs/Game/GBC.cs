// Stand-in for the card game's pixel (GBC) part: the text box, the camera, the pixel scales, the
// temple chests' components and the scene loader. The temple scenes themselves are not written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DiskCardGame;
using UnityEngine;

namespace GBC
{
    public class TextBox : Singleton<TextBox>
    {
        public enum Style { Descent, Magic }

        public enum ScreenPosition { ForceBottom, TopRight }

        public readonly List<string> shownText = new List<string>();

        /// <summary>Records and prints the text.</summary>
        public IEnumerator ShowUntilInput(string message, Style style = Style.Descent, object speaker = null, ScreenPosition screenPosition = ScreenPosition.ForceBottom, float delay = 0f, bool effects = true, bool fullscreen = false, object voice = null, bool instant = true, Emotion emotion = Emotion.Neutral)
        {
            shownText.Add(message);
            Console.WriteLine(message);
            yield break;
        }
    }

    public class CameraController : Singleton<CameraController>
    {
        /// <summary>Called by the game when the camera moves to another room.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetRoom() { }
    }

    public class PixelScales : Singleton<PixelScales>
    {
    }

    public class GainSingleCards : MonoBehaviour
    {
        public List<CardInfo> cards = new List<CardInfo>();
    }

    public class DisplayTextVolume : MonoBehaviour
    {
        public List<string> textLines = new List<string>();
    }

    public class ContainerVolume : DisplayTextVolume
    {
    }

    public static class SceneLoader
    {
        public static string ActiveSceneName { get; private set; }
        public static string PreviousSceneName { get; private set; }

        /// <summary>Switches the scene; the objects not kept across loads are destroyed.</summary>
        public static void Load(string sceneName)
        {
            PreviousSceneName = ActiveSceneName;
            ActiveSceneName = sceneName;
            GameObject.DestroyScene();
        }
    }
}
