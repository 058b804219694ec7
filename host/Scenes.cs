/*
 * Builds a scene from its name, then adds its camera, UI and objects. "Intro" gets a splash and a
 * progress bar, and "MainTitle" builds GameRoot before the title. Names such as "stage012" or
 * "tutorial3" have their suffix parsed, giving 12 or 3. A name that matches nothing is only
 * logged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds each scene by name, as Unity loads it from its scene file: Intro, MainTitle, stageNNN and
    /// tutorialNNN.
    /// </summary>
    public static class Scenes
    {
        public static void Build(string name)
        {
            Console.WriteLine("scene: " + name);
            if (name == "Intro")
            {
                BuildIntro();
            }
            else if (name == "MainTitle")
            {
                // GameRoot.Build is called only here; stage scenes use GameRoot helpers without
                // building it.
                GameRoot.Build();
                TitleScene.Build();
            }
            else if (name.StartsWith("stage") && int.TryParse(name.Substring(5), out int stage))
            {
                StageScene.Build(stage, false);
            }
            else if (name.StartsWith("tutorial") && int.TryParse(name.Substring(8), out int tutorial))
            {
                StageScene.Build(tutorial, true);
            }
            else
            {
                Console.WriteLine("log: no scene " + name);
            }
        }

        public static Camera MainCamera(float orthographicSize)
        {
            // The camera sits 100 up, turned 90 degrees about x so it looks straight down.
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0, 100, 0);
            go.transform.rotation = Quaternion.Euler(90, 0, 0);
            Camera camera = go.AddComponent<Camera>();
            camera.orthographicSize = orthographicSize;
            return camera;
        }

        static void BuildIntro()
        {
            MainCamera(100);
            RectTransform canvas = Ui.Canvas("IntroCanvas", 0);
            Ui.Image("Splash", canvas, 0, 0, 1242, 2208);
            Image bar = Ui.Image("ProgressBar", canvas, 0, -800, 900, 40);
            // The bar starts empty, and Intro receives it to fill.
            bar.fillAmount = 0;
            Intro intro = canvas.gameObject.AddComponent<Intro>();
            intro.progressBar = bar;
            // Both flags off: with them on it would wipe every pref at each start.
            new GameObject("Deleter").AddComponent<Percent.Deleter>();
        }
    }
}
