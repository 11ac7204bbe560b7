// The start of the game: this program plays the engine's part. It sets up the device, registers
// the two scenes (Scenes.cs), loads the home scene, runs frames and then reads commands, one a
// line, from standard input, printing what the game did after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using NativeServices;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Static console driver for the game host. The fields below carry state between calls to Print
    /// and to the ad event handlers, and Setup resets them.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// These are counts of log lines, opened URLs and native dialogs that have already been
        /// printed. Print skips that many entries and then sets each count to the list's current
        /// length, so each entry is printed once.
        /// </summary>
        private static int logShown, urlsShown, dialogsShown;
        /// <summary>
        /// This is the permission request that was printed last. The comparison by reference means
        /// a request is announced once, not on every Print while it stays open.
        /// </summary>
        private static UniAndroidPermission.Request permissionShown;
        /// <summary>
        /// This holds text such as "name interstitial" or "name video" for the ad that is open now,
        /// or null when none is open. Only the PhoenixAdsModel handlers added in Setup write it,
        /// and State reads it.
        /// </summary>
        private static string adOpen;

        /// <summary>
        /// Setup must run before LoadScene, because the scene builders are registered at its end.
        /// The home scene is then run for three seconds before the first report. After that, each
        /// non-blank line is echoed, run and followed by a report. The program returns 0 once input
        /// ends.
        /// </summary>
        public static int Main(string[] args)
        {
            Setup(args);
            Host.LoadScene(AlneZo.GameManagerModel.SceneNames.HomeScene.ToString());
            Host.Run(3f);
            Print();
            string line;
            // ReadLine returns null at end of input, for example when piped commands run out, and
            // that ends the loop.
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line.Trim());
                    Execute(line);
                    Print();
                }
            }
            Host.Quit();
            return 0;
        }

        /// <summary>A 1080x1920 touch phone at 440 dpi; "--android", "--ios", "--online", "--data DIR", "--screen WIDTHxHEIGHT".</summary>
        public static void Setup(string[] args)
        {
            // The folder comes from the word after "--data". If the flag is missing or is the last
            // argument, a folder under the system temp path is used.
            int data = Array.IndexOf(args, "--data");
            string folder = data >= 0 && data + 1 < args.Length ? args[data + 1] : Path.Combine(Path.GetTempPath(), "hidden-object-game");
            // CreateDirectory creates the folder and its Resources subfolder in one call. It does
            // nothing if they already exist.
            Directory.CreateDirectory(Path.Combine(folder, "Resources"));
            Host.EchoLog = false;
            Host.Reset(folder, Path.Combine(folder, "Resources"));
            int screen = Array.IndexOf(args, "--screen");
            // "720x1280" splits into "720" and "1280". Each part falls back on its own, so "720"
            // gives 720x1920 and "bad" gives 1080x1920.
            string[] size = (screen >= 0 && screen + 1 < args.Length ? args[screen + 1] : "1080x1920").Split('x');
            Host.SetScreen((int)Number(size, 0, 1080f), (int)Number(size, 1, 1920f), 440f);
            Host.TouchSupported = true;
            // The iOS check comes after this one, so when both flags are given the platform ends
            // up as IPhonePlayer.
            if (args.Contains("--android"))
            {
                Host.Platform = RuntimePlatform.Android;
            }
            if (args.Contains("--ios"))
            {
                Host.Platform = RuntimePlatform.IPhonePlayer;
            }
            // Only this flag sets reachability at start. The "online" and "offline" commands
            // change it later.
            if (args.Contains("--online"))
            {
                Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }
            // Resetting the counters makes the next Print report everything in the host's lists
            // from their start.
            logShown = urlsShown = dialogsShown = 0;
            permissionShown = null;
            adOpen = null;
            // The interstitial or video showing, as the ad SDKs report it to the game, for `state`.
            PhoenixAdsModel.InterstitialAdsOpen += n => adOpen = n + " interstitial";
            // Any close event clears the text, whichever ad name it carries.
            PhoenixAdsModel.InterstitialAdsClosed += n => adOpen = null;
            PhoenixAdsModel.VideoAdsOpen += n => adOpen = n + " video";
            PhoenixAdsModel.VideoAdsClosed += n => adOpen = null;
            // Registration must follow Host.Reset and precede any LoadScene, which is how Main
            // calls it.
            Scenes.Register();
        }

        /// <summary>Runs one command line; unknown commands and names are reported.</summary>
        public static void Execute(string line)
        {
            // At least one word is needed. A blank line leaves w empty and w[0] throws, which is
            // why Main filters blank lines out.
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "wait":
                    // "wait" with no number or an unreadable one runs 1 second of frames.
                    Host.Run(Number(w, 1, 1f));
                    break;
                case "tap":
                    Tap(w.Length > 1 ? w[1] : string.Empty);
                    break;
                case "press":
                    Press(w);
                    break;
                // "answer N" presses button N of the open native dialog, button 1 by default. It
                // then steps one frame so the dialog's callback takes effect before the report.
                case "answer":
                    if (NativeDialog.Current == null)
                    {
                        Console.WriteLine("no dialog is open");
                        break;
                    }
                    NativeDialog.Press((int)Number(w, 1, 1f));
                    Host.Step();
                    break;
                case "tapad":
                    // The open interstitial, else the newest banner shown, is tapped.
                    if (GoogleMobileAds.Api.InterstitialAd.Showing != null)
                    {
                        GoogleMobileAds.Api.InterstitialAd.Showing.Click();
                    }
                    else if (AudienceNetwork.InterstitialAd.Showing != null)
                    {
                        AudienceNetwork.InterstitialAd.Showing.Click();
                    }
                    else if (GoogleMobileAds.Api.BannerView.Shown.Count > 0)
                    {
                        GoogleMobileAds.Api.BannerView.Shown.Last().Click();
                    }
                    else if (AudienceNetwork.AdView.Shown.Count > 0)
                    {
                        AudienceNetwork.AdView.Shown.Last().Click();
                    }
                    else
                    {
                        Console.WriteLine("no ad is showing");
                        break;
                    }
                    // This runs 0.2 s after the click so the game can react. It is skipped when
                    // nothing was clicked.
                    Host.Run(0.2f);
                    break;
                case "pointer":
                    // "pointer X Y [down|up]" takes missing coordinates as 0. Any fourth word
                    // other than down or up only moves the pointer.
                    Host.SetPointer(Number(w, 1, 0f), Number(w, 2, 0f));
                    if (w.Length > 3 && w[3] == "down")
                    {
                        Host.PointerDown();
                    }
                    else if (w.Length > 3 && w[3] == "up")
                    {
                        Host.PointerUp();
                    }
                    Host.Step();
                    break;
                case "touch":
                    // "touch X Y [X2 Y2] began|moved|ended": one finger, or two; each moves from where it was.
                    TouchPhase phase = w[w.Length - 1] == "began" ? TouchPhase.Began : w[w.Length - 1] == "ended" ? TouchPhase.Ended : TouchPhase.Moved;
                    // More than four words means two fingers. "touch 1 2 3 4 began" has six words,
                    // which gives two fingers. "touch 1 2 3 began" has five words, which also
                    // gives two, and the second Y becomes 0 because "began" does not parse as a
                    // number.
                    Touch[] fingers = new Touch[w.Length > 4 ? 2 : 1];
                    for (int i = 0; i < fingers.Length; i++)
                    {
                        Vector2 at = new Vector2(Number(w, 1 + 2 * i, 0f), Number(w, 2 + 2 * i, 0f));
                        // The delta is taken from the finger's current position, or is zero for a
                        // new finger. For a finger at (100,200) now given (130,200), deltaPosition
                        // is (30,0).
                        Vector2 from = Input.touchCount > i ? Input.GetTouch(i).position : at;
                        fingers[i] = new Touch { fingerId = i, position = at, deltaPosition = at - from, phase = phase };
                    }
                    Host.SetTouches(fingers);
                    Host.Step();
                    break;
                case "online":
                    Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                    break;
                case "offline":
                    Host.Reachability = NetworkReachability.NotReachable;
                    break;
                case "background":
                    // Going to the background does not step a frame. Coming back to the foreground
                    // steps one so resume handling runs.
                    Host.Pause(true);
                    break;
                case "foreground":
                    Host.Pause(false);
                    Host.Step();
                    break;
                case "permission":
                    // Allow, deny and never map to 0, 1 and 2. These are cast straight to
                    // UniAndroidPermission.Answer, so this order must match that enum's values.
                    int answer = Array.IndexOf(new[] { "allow", "deny", "never" }, w.Length > 1 ? w[1] : string.Empty);
                    if (UniAndroidPermission.Current == null || answer < 0)
                    {
                        Console.WriteLine(UniAndroidPermission.Current == null ? "no permission request is open" : "answer allow, deny or never");
                        break;
                    }
                    UniAndroidPermission.Press((UniAndroidPermission.Answer)answer);
                    Host.Step();
                    break;
                case "state":
                    State();
                    break;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }
        }

        /// <summary>
        /// Parsing uses the invariant culture, so "1.5" reads the same in every locale. A missing
        /// index or an unreadable word such as "0,5" yields the fallback.
        /// </summary>
        private static float Number(string[] w, int index, float fallback)
        {
            float value;
            return w.Length > index && float.TryParse(w[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : fallback;
        }

        /// <summary>The engine's OnMouseDown on the object, with the pointer over it, then 0.2 s.</summary>
        private static void Tap(string name)
        {
            // GameObject.Find matches active objects only. Because commands are split on spaces, a
            // name containing a space, such as "Main Camera", cannot be given.
            GameObject target = GameObject.Find(name);
            if (target == null)
            {
                Console.WriteLine("no active object named " + name);
                return;
            }
            // Without a main camera the pointer goes to the screen origin before OnMouseDown is
            // sent.
            Vector3 screen = Camera.main != null ? Camera.main.WorldToScreenPoint(target.transform.position) : Vector3.zero;
            Host.SetPointer(screen.x, screen.y);
            Host.Send(target, "OnMouseDown");
            Host.Run(0.2f);
        }

        /// <summary>A public method of a component on the object, as a UI button calls it, with whole-number arguments.</summary>
        private static void Press(string[] w)
        {
            // Both an object name and a method name are required. With fewer words the command is
            // reported as a missing object.
            GameObject target = w.Length > 2 ? GameObject.Find(w[1]) : null;
            if (target == null)
            {
                Console.WriteLine("no active object named " + (w.Length > 1 ? w[1] : string.Empty));
                return;
            }
            // Every word after the method name is parsed as a float and truncated to int. "2.7"
            // becomes 2 and "x" becomes 0. For example, "press Store Buy 5" looks for Buy(int).
            object[] args = w.Skip(3).Select((a, i) => (object)(int)Number(w, i + 3, 0f)).ToArray();
            foreach (Component c in target.GetComponents<Component>())
            {
                // GetMethod needs exact parameter types and count, so an overload taking a float
                // or a string is not found. The first component in GetComponents order that has a
                // match is the one called.
                MethodInfo m = c.GetType().GetMethod(w[2], BindingFlags.Public | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null);
                if (m != null)
                {
                    // A change in CoinManager.Instance after the frame is taken as the sign that
                    // another scene was loaded and its manager replaced this one.
                    AlneZo.CoinManager coins = AlneZo.CoinManager.Instance;
                    Host.Guard(() => m.Invoke(c, args));
                    Host.Step();
                    if (AlneZo.CoinManager.Instance != coins)
                    {
                        // A scene loaded at the frame's end: its scripts start on the next frame.
                        Host.Step();
                    }
                    return;
                }
            }
            // This message is also shown when a method of that name exists but its parameters are
            // not all ints of the given count.
            Console.WriteLine("no public method " + w[2] + " on " + w[1]);
        }

        /// <summary>What the game did since the last print, and where it stands now.</summary>
        public static void Print()
        {
            // A line logged again and again (each frame, say) is shown once, with its count.
            foreach (IGrouping<string, string> line in Host.Log.Skip(logShown).GroupBy(l => l))
            {
                // GroupBy merges every copy of a line among the new entries, even when they are
                // not adjacent. Each distinct line is printed once, where it first appeared, with
                // its total count.
                Console.WriteLine("  log: " + line.Key + (line.Count() > 1 ? " (" + line.Count() + " times)" : string.Empty));
            }
            logShown = Host.Log.Count;
            foreach (string url in Host.OpenedUrls.Skip(urlsShown))
            {
                Console.WriteLine("  opened: " + url);
            }
            urlsShown = Host.OpenedUrls.Count;
            foreach (NativeDialog.Dialog d in NativeDialog.Shown.Skip(dialogsShown))
            {
                // The second button is left out of the line when its text is empty, as it is for
                // one-button dialogs.
                Console.WriteLine("  dialog: [" + d.Title + "] " + d.Message + " (" + d.Button1 + (string.IsNullOrEmpty(d.Button2) ? "" : " / " + d.Button2) + ")");
            }
            dialogsShown = NativeDialog.Shown.Count;
            if (UniAndroidPermission.Current != null && UniAndroidPermission.Current != permissionShown)
            {
                Console.WriteLine("  permission asked: " + UniAndroidPermission.Current.Permission + " (allow / deny / never)");
            }
            // This is stored even when null, so the next non-null request counts as new.
            permissionShown = UniAndroidPermission.Current;
            // Coins show as 0 when no CoinManager exists.
            Console.WriteLine("  scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name
                + ", panels open: " + string.Join(", ", OpenPanels())
                + ", coins: " + (AlneZo.CoinManager.Instance != null ? AlneZo.CoinManager.Instance.Coins : 0));
        }

        /// <summary>The game state, the level's time left, the main camera, the world canvas's match, the sound volume and the ads showing.</summary>
        private static void State()
        {
            Camera cam = Camera.main;
            // This takes the first CanvasScaler found. The match part is left out entirely when
            // there is none.
            UnityEngine.UI.CanvasScaler scaler = UnityEngine.Object.FindObjectOfType<UnityEngine.UI.CanvasScaler>();
            AudioSource sound = AlneZo.PhoenixSound.Instance != null ? AlneZo.PhoenixSound.Instance.GetComponent<AudioSource>() : null;
            // There is one entry per banner in the Shown lists, Google banners first and then
            // Facebook banners, followed by the open interstitial or video if any.
            string[] ads = GoogleMobileAds.Api.BannerView.Shown.Select(b => "Google banner")
                .Concat(AudienceNetwork.AdView.Shown.Select(b => "Facebook banner")).Concat(new[] { adOpen }.Where(a => a != null)).ToArray();
            Console.WriteLine("  game: " + AlneZo.GameManagerModel.CurrentGameState
                + ", time left: " + (PlayingScirpt.Instance != null ? PlayingScirpt.Instance.TimeLeft.ToString("0.0", CultureInfo.InvariantCulture) : "-")
                + ", camera: " + (cam != null ? cam.transform.position + " size " + cam.orthographicSize.ToString(CultureInfo.InvariantCulture) : "-")
                + (scaler != null ? ", canvas match: " + scaler.matchWidthOrHeight.ToString(CultureInfo.InvariantCulture) : "")
                + ", volume: " + AudioListener.volume.ToString(CultureInfo.InvariantCulture)
                + (sound != null ? " (sounds " + sound.volume.ToString(CultureInfo.InvariantCulture) + ")" : "")
                + ", ads showing: " + (ads.Length > 0 ? string.Join(", ", ads) : "none"));
        }

        /// <summary>
        /// FindObjectsOfType returns active objects only. The result is therefore the names of
        /// shown objects ending in "Panel", in no set order.
        /// </summary>
        public static string[] OpenPanels()
        {
            return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
                .Where(g => g.name.EndsWith("Panel")).Select(g => g.name).ToArray();
        }
    }
}
