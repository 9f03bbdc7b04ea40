// Stands in for a person at Unity's player: typed commands become clicks, taps, keys and time, and the screen is printed as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Holds one built scene, and every command drives that same scene, so the game's state carries
/// over from one command to the next.
/// </summary>
public class Shell
{
    public readonly AppController App;
    /// <summary>Game time run after each command, enough for the panels' show and hide delays.</summary>
    public float SettleSeconds = 0.6f;
    /// <summary>The intro's steps as they were seen at the start, one line each.</summary>
    public string Intro { get; private set; } = "";
    /// <summary>
    /// The shell also counts as ended when the game itself asked to quit, not only after a quit
    /// command.
    /// </summary>
    public bool Ended => ended || Application.isQuitRequested;

    bool ended;
    /// <summary>
    /// This is the index of the next entry in Engine.Errors to report; NewErrors moves it forward,
    /// so each error is printed only once.
    /// </summary>
    int errorsSeen;
    readonly CameraWatch cameraWatch;

    /// <summary>
    /// The same text is used for the program's usage message, the help command and the
    /// unknown-command reply.
    /// </summary>
    public const string Help =
        "commands: click <button>|<panel>/<button>, tap <col> <row> (board), tap <card> (memory game), key <KeyCode>, " +
        "swipe left|right, wait <seconds>, pause, resume, send <AppController method>, set <object> <field> <value>, look, help, quit";

    Shell(AppController app)
    {
        App = app;
        // CameraWatch reads ShakeCamera's private start position, so the camera object must carry
        // a ShakeCamera, as SceneBuilder gives it.
        cameraWatch = app._goMainCamera.AddComponent<CameraWatch>();
    }

    /// <summary>Builds the scene (as the program does), then runs the intro until the menu shows.</summary>
    public static Shell Start()
    {
        Shell shell = null;
        string steps = null;
        // Console output from building the scene and running the intro is captured, so the game's
        // logs end up in Intro as "log:" lines.
        string log = Capture(() =>
        {
            shell = new Shell(SceneBuilder.Build());
            steps = shell.RunIntro();
        });
        shell.Intro = Logs(log) + steps + shell.NewErrors();
        return shell;
    }

    string RunIntro()
    {
        var intro = App._scenes._sceneIntro.GetComponent<SceneIntro>();
        var steps = new StringBuilder();
        string last = null;
        // The intro runs one frame at a time until its panel deactivates, with a cap of 120
        // seconds of game time.
        for (float t = 0f; t < 120f && intro.gameObject.activeSelf; t += Engine.FrameStep)
        {
            Engine.Frame();
            string step = IntroStep(intro);
            // A step is printed only when it changes, and last skips over frames that have no
            // step, so "studio logo", then nothing, then "studio logo" again prints one line.
            if (step != null && step != last) steps.AppendLine("intro: " + step);
            if (step != null) last = step;
        }
        // The extra settle time lets the menu finish its show delay before the first screen is
        // printed.
        Engine.Run(SettleSeconds);
        return steps.ToString();
    }

    static string IntroStep(SceneIntro intro)
    {
        // States are compared by their enum names; every warrior state shares the "_eWarrior_"
        // prefix and is told by the number and name texts shown.
        string state = intro._eIntroState.ToString();
        if (state == "_eLogoShow") return "studio logo";
        if (state == "_eLogoTitle") return "studio logo and title";
        if (state == "_eLogoHide") return "studio logo leaves";
        if (state == "_eAllWarriors") return "all thirteen warriors and the game logo";
        if (state == "_eAllWarriors_hide") return "the warriors leave";
        if (!state.StartsWith("_eWarrior_")) return null;
        return "warrior " + Text(intro._components._goNumber) + ": " + Text(intro._components._goName);
    }

    /// <summary>Carries out one typed command and returns what a person would see after it.</summary>
    public string Execute(string line)
    {
        // A null line counts as empty, and runs of spaces collapse: "  click   Back " becomes
        // "click" and "Back".
        string[] words = (line ?? "").Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string message = null;
        bool show = false;
        // The flag is cleared before each command, so "camera shook" only reports a shake that
        // happened during this command.
        cameraWatch._bShook = false;
        string log = Capture(() =>
        {
            try { message = Run(words, out show); }
            catch (Exception e) { message = "that failed: " + e.Message; show = false; }
        });
        var text = new StringBuilder();
        if (message != null) text.AppendLine(message);
        text.Append(Logs(log));
        text.Append(NewErrors());
        if (show) text.Append(Screen());
        // Trailing newlines are removed because the program's WriteLine adds one of its own.
        return text.ToString().TrimEnd('\n');
    }

    string Run(string[] w, out bool show)
    {
        // By default the screen follows the command; help, quit and every refusal turn that off.
        show = true;
        // Only the command word ignores case; button and object names ignore case in Matches, and
        // the swipe direction must be lower case.
        string cmd = w[0].ToLowerInvariant();
        switch (cmd)
        {
            case "look":
                return null;
            case "help":
                show = false;
                return Help;
            case "quit":
            case "exit":
                ended = true;
                show = false;
                return "bye";
            case "wait":
                // Parsing uses the invariant culture, so "0.5" works whatever the machine's
                // locale; negative times are refused.
                if (w.Length != 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0f)
                    return Refuse(out show, "usage: wait <seconds>");
                Engine.Run(seconds);
                return null;
            case "pause":
            case "resume":
                Engine.ApplicationPause(cmd == "pause");
                Engine.Run(SettleSeconds);
                return cmd == "pause" ? "the application was paused (OnApplicationPause(true))" : "the application resumed (OnApplicationPause(false))";
            case "key":
                if (w.Length != 2 || !Enum.TryParse(w[1], true, out KeyCode key) || key == KeyCode.None)
                    return Refuse(out show, "usage: key <" + string.Join("|", Enum.GetNames(typeof(KeyCode)).Skip(1)) + ">");
                Input.PressKey(key);
                Engine.Run(SettleSeconds);
                return null;
            case "click":
                if (w.Length != 2) return Refuse(out show, "usage: click <button> or click <panel>/<button>");
                return Click(w[1], out show);
            case "tap":
                return Tap(w, out show);
            case "swipe":
                if (w.Length != 2 || (w[1] != "left" && w[1] != "right")) return Refuse(out show, "usage: swipe left|right");
                return Swipe(w[1] == "left" ? -1f : 1f, out show);
            case "send":
                if (w.Length != 2) return Refuse(out show, "usage: send <AppController method>");
                return Send(w[1], out show);
            case "set":
                if (w.Length < 4) return Refuse(out show, "usage: set <object> <field> <value>");
                // The value is the remaining words joined by single spaces, so "set Title Text
                // Hello   World" sets "Hello World".
                return Set(w[1], w[2], string.Join(" ", w.Skip(3)), out show);
            default:
                return Refuse(out show, "unknown command '" + w[0] + "'; " + Help);
        }
    }

    static string Refuse(out bool show, string message)
    {
        show = false;
        return message;
    }

    // ---- click ----

    string Click(string name, out bool show)
    {
        // Every tk2dUIItem in the live scene whose path ends with the query counts as a match,
        // whether it is visible or not.
        var matches = Items().Where(i => Matches(i.gameObject, name)).ToList();
        if (matches.Count == 0) return Refuse(out show, "no button '" + name + "'");
        var clickable = matches.Where(Clickable).ToList();
        // A button that is in the scene but cannot be clicked is explained as either hidden or
        // having its collider turned off.
        if (clickable.Count == 0)
            return Refuse(out show, "'" + name + "' cannot be clicked now (" +
                (matches.Any(i => i.gameObject.activeInHierarchy) ? "its collider is off" : "it is hidden") + ")");
        if (clickable.Count > 1)
        {
            // When several buttons are clickable, those under the current panel are preferred; if
            // none of them is under it, all stay in and the command is refused as ambiguous.
            GameObject panel = CurrentPanel();
            var inPanel = clickable.Where(i => panel != null && Under(i.gameObject, panel)).ToList();
            if (inPanel.Count > 0) clickable = inPanel;
        }
        if (clickable.Count > 1)
            return Refuse(out show, "'" + name + "' is ambiguous: " + string.Join(", ", clickable.Select(i => Path(i.gameObject))));
        clickable[0].SimulateClick();
        Engine.Run(SettleSeconds);
        show = true;
        return null;
    }

    /// <summary>
    /// Scans every live object on each call, so the result always reflects what is active at that
    /// moment.
    /// </summary>
    static IEnumerable<tk2dUIItem> Items() => Engine.LiveObjects.Select(Comp<tk2dUIItem>).Where(i => i != null);

    static bool Clickable(tk2dUIItem item)
    {
        // A button with no BoxCollider counts as clickable as long as it is active in the
        // hierarchy.
        if (!item.gameObject.activeInHierarchy) return false;
        var box = Comp<BoxCollider>(item.gameObject);
        return box == null || box.enabled;
    }

    // "Back" matches any object of that name; "SceneOptions/Back" or "3.Stage/5.Level" match the end of its path.
    static bool Matches(GameObject go, string query)
    {
        // The query is matched from its last part upward. For "SceneOptions/Back", the object must
        // be named "Back" and its parent "SceneOptions". A query made only of slashes has no parts
        // and matches nothing.
        string[] parts = query.Split('/', StringSplitOptions.RemoveEmptyEntries);
        Transform t = go.transform;
        for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            if (t == null || !string.Equals(t.gameObject.name, parts[i], StringComparison.OrdinalIgnoreCase)) return false;
        return parts.Length > 0;
    }

    static string Path(GameObject go)
    {
        var names = new List<string>();
        // The walk stops at "1.AppController", so paths start at the panel name; objects outside
        // the root keep their full path.
        for (Transform t = go.transform; t != null && t.gameObject.name != "1.AppController"; t = t.parent) names.Insert(0, t.gameObject.name);
        return string.Join("/", names);
    }

    static bool Under(GameObject go, GameObject ancestor)
    {
        // The ancestor counts as under itself.
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.gameObject == ancestor) return true;
        return false;
    }

    GameObject CurrentPanel()
    {
        Scenes s = App._scenes;
        string scene = App._eScene.ToString();
        // The order matters: "_eGamePause", "_eGameMode" and "_eGameOver" must be tested before
        // the wider "_eGame" prefix, and "_eLevels_Classic" before "_eLevels".
        if (scene.StartsWith("_eGamePause")) return s._scenePause;
        if (scene.StartsWith("_eGameMode")) return s._sceneGameMode;
        if (scene.StartsWith("_eGameOver")) return s._sceneGameOver;
        if (scene.StartsWith("_eGame") || scene == "_eGoals" || scene == "_eLoad") return s._sceneGame;
        if (scene.StartsWith("_eMenu")) return s._sceneMenu;
        if (scene.StartsWith("_eOptions")) return s._sceneOptions;
        if (scene.StartsWith("_eGallery")) return s._sceneGallery;
        if (scene.StartsWith("_ePause")) return s._scenePause;
        if (scene == "_eLevels_Classic") return s._sceneLevelsClassic;
        if (scene.StartsWith("_eLevels")) return s._sceneLevels;
        if (scene.StartsWith("_eCredits")) return s._sceneCredits;
        if (scene.StartsWith("_eInstructions")) return s._sceneInstructions;
        if (scene == "_eQuickView" || scene == "_eMyBestWarrior") return s._sceneView;
        if (scene.StartsWith("_eMiniGame")) return s._scenePexesso;
        return null;
    }

    // ---- tap ----

    string Tap(string[] w, out bool show)
    {
        show = false;
        // While the memory game is active, a single argument taps a card; two numbers still go to
        // the board code below.
        if (App._scenes._scenePexesso.activeInHierarchy && w.Length == 2)
        {
            if (!int.TryParse(w[1], out int n)) return "usage: tap <card>";
            // Only an active card whose name is "Card/" followed by the number is tapped.
            var card = Engine.LiveObjects.FirstOrDefault(o => o.name == "Card/" + n && o.activeInHierarchy);
            if (card == null) return "no card " + n + " (cards are 0..29)";
            return TapCard(card.transform.position, out show);
        }
        if (w.Length != 3 || !int.TryParse(w[1], out int col) || !int.TryParse(w[2], out int row))
            return App._scenes._scenePexesso.activeInHierarchy ? "usage: tap <card>" : "usage: tap <col> <row>";
        Game game = App._scenes._sceneGame.GetComponent<Game>();
        LevelConfig level = game.getLevelConfig();
        if (!App._scenes._sceneGame.activeInHierarchy || level == null || game.getGameTiles() == null) return "there is no board to tap";
        // A column or row outside the board gives no tile, and that point is then computed from
        // the grid as well.
        GameTile tile = col >= 0 && row >= 0 && col < level._iTOTAL_COLS && row < level._iTOTAL_ROWS ? game.getGameTiles()[col, row] : null;
        // A cell without a tile (or outside the board) is tapped where the board's grid puts it.
        Vector3 point = tile != null ? tile.transform.position
            : game._gameObjects._goGameTilesContainer.transform.parent.position
              + Vector3.Scale(new Vector3(level.getPositionX(col), level.getPositionY(row), 0f), level.getScaledVector());
        return TapAt(point, out show);
    }

    // A finger on the gallery's character, moved 120 px and lifted, one frame each, as SceneGallery reads touches.
    string Swipe(float direction, out bool show)
    {
        // The object is found by name, and the command is refused when no active object of that
        // name exists.
        GameObject character = GameObject.Find("CharacterCollider");
        if (character == null) return Refuse(out show, "there is nothing to swipe here");
        Vector3 p = Camera.main.WorldToScreenPoint(character.transform.position);
        // The finger starts 60 pixels to one side of the character and ends 60 pixels to the
        // other; a left swipe (-1) starts on the right.
        var from = new Vector2(p.x - direction * 60f, p.y);
        var to = new Vector2(p.x + direction * 60f, p.y);
        Input.AddTouch(TouchPhase.Began, from);
        Engine.Frame();
        Input.AddTouch(TouchPhase.Moved, to);
        Engine.Frame();
        // The Ended touch has no frame of its own; the first frame of the settle run processes it.
        Input.AddTouch(TouchPhase.Ended, to);
        Engine.Run(SettleSeconds);
        show = true;
        return null;
    }

    string TapAt(Vector3 world, out bool show)
    {
        Input.Click(Camera.main.WorldToScreenPoint(world));
        Engine.Run(SettleSeconds);
        show = true;
        return null;
    }

    // A refused pair turns back within the settle time, so what the cards showed meanwhile is told.
    string TapCard(Vector3 world, out bool show)
    {
        // The cards are collected before the click, so only cards that existed at the tap are
        // watched.
        var cards = Engine.LiveObjects.Where(o => o.name.StartsWith("Card/")).Select(o => o.GetComponent<PexesoGameCard>()).Where(c => c != null).ToList();
        var seen = new Dictionary<PexesoGameCard, int>();
        Input.Click(Camera.main.WorldToScreenPoint(world));
        // Frames are stepped here one by one instead of through Engine.Run, so every card can be
        // checked on every frame.
        for (float t = 0f; t < SettleSeconds; t += Engine.FrameStep)
        {
            Engine.Frame();
            foreach (PexesoGameCard c in cards)
                if (c != null && c.IsTurned()) seen[c] = c._iType;
        }
        show = true;
        // A card seen face up but face down now counts as turned back; Substring(5) removes
        // "Card/", so "Card/7" with type 3 prints "7 (3)".
        var back = seen.Keys.Where(c => c != null && !c.IsTurned()).Select(c => c.name.Substring(5) + " (" + seen[c] + ")").ToList();
        return back.Count == 0 ? null : "turned back: " + string.Join(", ", back);
    }

    // ---- send / set ----

    string Send(string method, out bool show)
    {
        // Only methods declared on AppController itself are searched. An exact-case match wins
        // over a case-insensitive one, then the method with fewer parameters wins.
        MethodInfo m = typeof(AppController).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(x => x.DeclaringType == typeof(AppController) && string.Equals(x.Name, method, StringComparison.OrdinalIgnoreCase))
            .OrderBy(x => x.Name == method ? 0 : 1).ThenBy(x => x.GetParameters().Length).FirstOrDefault();
        if (m == null) return Refuse(out show, "AppController has no method '" + method + "'");
        ParameterInfo[] ps = m.GetParameters();
        object[] args;
        if (ps.Length == 0) args = null;
        else if (ps.Length == 1 && ps[0].ParameterType == typeof(tk2dUIItem))
        {
            // The item of a button wired to this message, as its click would pass it.
            var items = Items().Where(i => i.SendMessageOnClickMethodName == m.Name).ToList();
            // The argument is the first clickable button wired to this method, otherwise any wired
            // button, otherwise the first button in the scene.
            args = new object[] { items.FirstOrDefault(Clickable) ?? items.FirstOrDefault() ?? Items().FirstOrDefault() };
        }
        else return Refuse(out show, m.Name + " takes arguments a button cannot send");
        try { m.Invoke(App, args); }
        catch (TargetInvocationException e) { Engine.Errors.Add(e.InnerException.ToString()); }
        Engine.Run(SettleSeconds);
        show = true;
        return null;
    }

    string Set(string objectName, string field, string value, out bool show)
    {
        // Only the first live object matching the path is tried, even if other objects also match.
        var go = Engine.LiveObjects.FirstOrDefault(o => Matches(o, objectName));
        if (go == null) return Refuse(out show, "no object '" + objectName + "'");
        foreach (Component c in Components(go))
        {
            // A field is looked for before a property, and the first component that has either one
            // is the one that gets set.
            FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            PropertyInfo p = f == null ? c.GetType().GetProperty(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
            Type type = f?.FieldType ?? (p != null && p.CanWrite ? p.PropertyType : null);
            if (type == null) continue;
            object v;
            try
            {
                // Enums parse ignoring case and bools accept "true" or "false"; any other type
                // goes through Convert.ChangeType, so a value of a type it cannot convert to is
                // refused.
                v = type.IsEnum ? Enum.Parse(type, value, true)
                    : type == typeof(bool) ? bool.Parse(value)
                    : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception) { return Refuse(out show, "'" + value + "' is not a " + type.Name); }
            if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
            // The settle time runs after the assignment, so the screen shows the game's reaction
            // to the new value.
            Engine.Run(SettleSeconds);
            show = true;
            return c.GetType().Name + "." + field + " = " + v;
        }
        return Refuse(out show, go.name + " has no field '" + field + "'");
    }

    // ---- the screen ----

    /// <summary>What a person would see now: screen, music, pop-ups, texts, board or cards, and the buttons that can be clicked.</summary>
    public string Screen()
    {
        var s = new StringBuilder();
        Scenes scenes = App._scenes;
        AudioSource music = Comp<AudioSource>(App.gameObject);
        // Substring(2) removes the first two characters of the state name, the "_e" prefix.
        s.Append("== " + App._eScene.ToString().Substring(2) + " ==");
        // The music is the root's looping source; only a playing source with a clip counts, and
        // "_acMusic" is removed from the clip's name.
        s.Append("  music: " + (music != null && music.isPlaying && music.clip != null ? music.clip.name.Replace("_acMusic", "") : "-"));
        s.Append(" (music " + (App.isEnableMusic() ? "on" : "off") + ", sounds " + (App.isEnableSounds() ? "on" : "off") + ")");
        if (App.IsLowendDevice()) s.Append("  low-end device");
        s.AppendLine();

        var popups = new List<string>();
        if (App._goLockedLevel.activeInHierarchy) popups.Add("locked level");
        if (App._goNewRecord.activeInHierarchy) popups.Add("new record");
        if (App._goAchievementUnlocked.activeInHierarchy) popups.Add("warrior unlocked");
        GameObject goal = scenes._sceneGame.GetComponent<GoalController>()._components._goWindow;
        if (goal.activeInHierarchy) popups.Add("goals");
        if (scenes._sceneGame.GetComponent<SceneGame>()._gameObjects._goWindowLoad.activeInHierarchy) popups.Add("resume saved game?");
        var view = scenes._sceneView.GetComponent<SceneQuickView>();
        // The medal and the best-warrior window count as pop-ups only while the quick view itself
        // is active.
        if (scenes._sceneView.activeInHierarchy && view._components._goMedal.activeSelf) popups.Add("medal");
        if (scenes._sceneView.activeInHierarchy && view._components._goWindowMaxWarrior.activeSelf) popups.Add("best warrior");
        if (popups.Count > 0) s.AppendLine("pop-ups: " + string.Join(", ", popups));

        var texts = Texts();
        if (texts.Count > 0) s.AppendLine("texts: " + string.Join(" | ", texts));
        s.AppendLine(SceneLine());

        if (scenes._sceneView.activeInHierarchy) s.Append(MiniBoard(view));
        if (scenes._sceneGame.activeInHierarchy) s.Append(Board());
        if (scenes._scenePexesso.activeInHierarchy) s.Append(Cards());
        if (scenes._sceneLevels.activeInHierarchy) s.Append(LevelButtons(scenes._sceneLevels));
        if (scenes._sceneLevelsClassic.activeInHierarchy) s.Append(LevelButtons(scenes._sceneLevelsClassic));
        if (scenes._sceneGallery.activeInHierarchy) s.Append(Warriors());

        // Buttons that get their own line are left out here: the level buttons and warriors 1 to
        // 13.
        var buttons = Items().Where(Clickable).Where(i => !Listed(i.gameObject)).ToList();
        // Each button is named by the shortest end of its path that is unique among the listed
        // buttons.
        var names = buttons.Select(i => ShortName(i, buttons) + Mark(i.gameObject)).ToList();
        s.AppendLine("buttons: " + (names.Count > 0 ? string.Join("  ", names) : "-"));
        return s.ToString();
    }

    List<string> Texts()
    {
        var list = new List<string>();
        GameObject tutorial = App._scenes._sceneGame.GetComponent<SceneGame>()._gameObjects._goTutorial;
        GameObject unlock = App._scenes._sceneGallery.GetComponent<SceneGallery>()._gameObjects._goUnlckWin;
        foreach (GameObject go in Engine.LiveObjects)
        {
            var text = Comp<EasyFontTextMesh>(go);
            if (text == null || string.IsNullOrWhiteSpace(text.Text) || !go.activeInHierarchy) continue;
            if (Under(go, tutorial) && !App.isTutorial()) continue;                           // hidden by its hide clip
            if (Under(go, unlock) && !Comp<Animation>(unlock).isPlaying) continue;            // shown while its clip plays
            if (ScaledAway(go)) continue;
            bool ownLine = false;
            // Texts on tiles, cards or level buttons, or on their children, are skipped because
            // the board, card and level lines already show them.
            for (Transform t = go.transform; t != null && !ownLine; t = t.parent)
                ownLine = t.GetComponent<GameTile>() != null || t.GetComponent<PexesoGameCard>() != null || t.GetComponent<ButtonLevel>() != null;
            // A text with several lines is printed on one line, with " / " between the parts.
            if (!ownLine) list.Add(text.Text.Replace("\n", " / ").Trim());
        }
        return list;
    }

    // What is drawn beside the panels, read from the objects that draw it.
    string SceneLine()
    {
        var items = new List<string> { "horizon " + (App._goHorizont.activeInHierarchy ? "shown" : "hidden") };
        if (cameraWatch._bShook) items.Add("camera shook");
        var live = Engine.LiveObjects.Where(o => o.activeInHierarchy).ToList();
        // Particle systems are listed by object name, each name only once, so the board's several
        // "Warning" objects show as one entry.
        var particles = live.Where(o => Comp<ParticleSystem>(o)?.isPlaying == true).Select(o => o.name).Distinct().ToList();
        if (particles.Count > 0) items.Add("particles: " + string.Join(", ", particles));
        foreach (GameObject go in live.Where(o => Comp<FocusController>(o) != null))
            items.Add(string.Format(CultureInfo.InvariantCulture, "focus ({0:0.0}, {1:0.0})", go.transform.position.x, go.transform.position.y));
        foreach (SkeletonAnimation skeleton in live.Where(o => Comp<TestSript>(o) != null).Select(o => Comp<SkeletonAnimation>(o)).Where(a => a != null))
            items.Add("skeleton \"" + skeleton.AnimationName + "\"" + (skeleton.loop ? " loop" : ""));
        // Only mini characters with _bAnimatedButton set and a current sprite name are listed,
        // each with that sprite name.
        var minis = live.Where(o => Comp<CharactersMiniAnimation>(o)?._bAnimatedButton == true && Comp<tk2dSprite>(o)?.CurrentSpriteName != null)
            .Select(o => o.name + " " + Comp<tk2dSprite>(o).CurrentSpriteName).ToList();
        if (minis.Count > 0) items.Add(string.Join(", ", minis));
        return "scene: " + string.Join("; ", items);
    }

    // A text whose object or a parent is scaled to zero is not drawn.
    static bool ScaledAway(GameObject go)
    {
        // A zero x or y scale on the object or on any of its ancestors hides it.
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.localScale.x == 0f || t.localScale.y == 0f) return true;
        return false;
    }

    string Board()
    {
        var scene = App._scenes._sceneGame.GetComponent<SceneGame>();
        Game game = scene.GetComponent<Game>();
        LevelConfig level = game.getLevelConfig();
        GameTile[,] tiles = game.getGameTiles();
        // The selection is read from a private field and may be null; the board is still drawn
        // without selection marks.
        var selected = Private<System.Collections.ArrayList>(game, "_alSelectedTiles");
        // When no level is loaded or every tile slot is empty, no board is printed.
        if (level == null || tiles == null || !tiles.Cast<GameTile>().Any(t => t != null)) return "";
        var s = new StringBuilder();
        s.Append("board " + level._iTOTAL_COLS + "x" + level._iTOTAL_ROWS + "  mode " + scene._eGameMode.ToString().Substring(2));
        s.Append("  score " + Private<int>(scene, "_iScore"));
        if (level._bEnableMoves) s.Append("  moves " + Private<int>(scene, "_iMoves"));
        if (level._bModeTimeDown || level._bModeTimePerception)
            s.Append("  time " + Private<float>(scene, "_fTimeToEndLevel").ToString("0.0", CultureInfo.InvariantCulture) + "s");
        if (level._bModeCollection)
            s.Append("  collect " + scene._iCollectorType1Count + "/" + scene._iCollectorType2Count + "/" + scene._iCollectorType3Count);
        if (level._iGoalValue > 0 && (level._bModeMaxValues || level._bModePuzzle)) s.Append("  goal " + level._iGoalValue);
        if (tiles.Cast<GameTile>().Any(t => t != null && Child(t.gameObject, "Lowend") != null)) s.Append("  low-end tiles");
        s.AppendLine("  (" + scene._eGameState.ToString().Substring(2) + ")");
        s.Append("     ");
        for (int c = 0; c < level._iTOTAL_COLS; c++) s.Append(("c" + c).PadLeft(4));
        s.AppendLine();
        // Rows are printed from the highest r down, so row 0 ends up at the bottom.
        for (int r = level._iTOTAL_ROWS - 1; r >= 0; r--)
        {
            s.Append(("r" + r).PadLeft(4) + " ");
            for (int c = 0; c < level._iTOTAL_COLS; c++)
            {
                GameTile t = tiles[c, r];
                // "#" marks a position the game rules out and "." marks one with no enabled tile.
                // Otherwise the cell shows the tile's type, with "@" for the root or "*" for a
                // selected tile: a root of type 3 prints "3@", and root takes precedence over
                // selected.
                string cell = !game.isPossibleGamePos(c, r) ? "#" : t == null || !t.isEnable() ? "." :
                    t._iType + (t.isRoot() ? "@" : selected != null && selected.Contains(t) ? "*" : "");
                s.Append(cell.PadLeft(4));
            }
            s.AppendLine();
        }
        s.AppendLine("     (tap <col> <row>; * selected, @ the root to tap to merge, . empty, # no cell)");
        return s.ToString();
    }

    // The quick view's mini board: a cell per batched sprite of the level's "Board" layer, holes drawn small.
    static string MiniBoard(SceneQuickView view)
    {
        // Only the first active level under the container that has batched sprites is drawn.
        Transform container = view._components._goQuickViewContainer.transform;
        for (int i = 0; i < container.childCount; i++)
        {
            GameObject level = container.GetChild(i).gameObject;
            if (!level.activeSelf || level.transform.childCount == 0) continue;
            var batcher = Comp<tk2dStaticSpriteBatcher>(level.transform.GetChild(0).gameObject);
            if (batcher == null || batcher.batchedSprites == null) continue;
            var cells = new Dictionary<(int, int), bool>();
            foreach (tk2dBatchedSprite b in batcher.batchedSprites)
            {
                // Sprites are named "x_y", so "2_3" is column 2, row 3; sprites with other names
                // are ignored.
                string[] xy = b == null ? new string[0] : b.name.Split('_');
                if (xy.Length == 2 && int.TryParse(xy[0], out int x) && int.TryParse(xy[1], out int y))
                    cells[(x, y)] = b.localScale == Vector3.one;
            }
            if (cells.Count == 0) continue;
            // The size is one more than the largest coordinate in each direction: a largest x of 4
            // gives 5 columns. Positions with no sprite print as "#".
            int cols = cells.Keys.Max(k => k.Item1) + 1, rows = cells.Keys.Max(k => k.Item2) + 1;
            // "QuickViewLevel" in the level's name is replaced by "of level " in the header.
            var s = new StringBuilder("mini board " + level.name.Replace("QuickViewLevel", "of level ") + " (" + cols + "x" + rows + "):\n");
            for (int y = rows - 1; y >= 0; y--)
            {
                s.Append("    ");
                for (int x = 0; x < cols; x++) s.Append(cells.TryGetValue((x, y), out bool cell) && cell ? " o" : " #");
                s.AppendLine();
            }
            return s.ToString();
        }
        return "";
    }

    string Cards()
    {
        var cards = Engine.LiveObjects.Where(o => o.name.StartsWith("Card/") && o.activeInHierarchy)
            .Select(o => o.GetComponent<PexesoGameCard>()).Where(c => c != null).ToList();
        if (cards.Count == 0) return "";
        var s = new StringBuilder("cards (tap <n>; ? face down):\n");
        // Cards are numbered down each column (Card/n, n = column * 6 + row); the top row is printed first.
        for (int row = 5; row >= 0; row--)
        {
            s.Append("  ");
            for (int col = 0; col < 5; col++)
            {
                // For example, column 2, row 5 is card 17.
                int n = col * 6 + row;
                PexesoGameCard card = cards.FirstOrDefault(c => c.name == "Card/" + n);
                string face = card == null ? "-" : card.IsTurned() ? card._iType.ToString() : "?";
                s.Append((n + ":" + face).PadLeft(7));
            }
            s.AppendLine();
        }
        if (cards.Any(c => Child(c.gameObject, "Lowend") != null)) s.AppendLine("  (low-end cards)");
        return s.ToString();
    }

    static string LevelButtons(GameObject panel)
    {
        var s = new StringBuilder();
        // Stages are printed in the order LiveObjects yields them, and each button prints in its
        // child order.
        foreach (GameObject stage in Engine.LiveObjects.Where(o => o.name.EndsWith(".Stage") && Under(o, panel)))
        {
            s.Append(stage.name + ":");
            for (int i = 0; i < stage.transform.childCount; i++)
            {
                ButtonLevel b = stage.transform.GetChild(i).GetComponent<ButtonLevel>();
                if (b == null) continue;
                // Each button prints its level number, a "#" if locked, then one "*" for every
                // active star.
                s.Append(" " + b._iLevelNum + (b._bIsUnlocked ? "" : "#"));
                foreach (GameObject star in new[] { b._gameObjects._goStar1, b._gameObjects._goStar2, b._gameObjects._goStar3 })
                    if (star != null && star.activeSelf) s.Append('*');
            }
            s.AppendLine();
        }
        return s.Length == 0 ? "" : s + "     (click <stage>.Stage/<n>.Level; level = (stage-1)*16+n; # locked, a * for each star)\n";
    }

    string Warriors()
    {
        var gallery = App._scenes._sceneGallery.GetComponent<SceneGallery>();
        var s = new StringBuilder("warriors:");
        for (int i = 0; i < 13; i++)
            s.Append(" " + (gallery._iSelectedChar == i + 1 ? "[" : "") + (i + 1) +
                     (App.getAchievementController().IsWarriorUnlocked(i) ? "" : "#") + (gallery._iSelectedChar == i + 1 ? "]" : ""));
        return s + "   (click <n>.Warrior; [selected], # locked)\n";
    }

    // Level buttons and the gallery's warriors 1-13 have their own lines.
    static bool Listed(GameObject go)
    {
        if (go.GetComponent<ButtonLevel>() != null) return true;
        ButtonWarrior w = go.GetComponent<ButtonWarrior>();
        // The fourteenth gallery button has no line of its own, so it stays in the buttons list.
        return w != null && !go.name.StartsWith("14.");
    }

    static string ShortName(tk2dUIItem item, List<tk2dUIItem> all)
    {
        string path = Path(item.gameObject);
        string[] parts = path.Split('/');
        // Endings are tried shortest first: "Back" matches several buttons, so "SceneOptions/Back"
        // is used when it is unique; otherwise the full path is returned.
        for (int n = 1; n <= parts.Length; n++)
        {
            string tail = string.Join("/", parts.Skip(parts.Length - n));
            if (all.Count(i => Matches(i.gameObject, tail)) == 1) return tail;
        }
        return path;
    }

    static string Mark(GameObject go)
    {
        var toggle = go.GetComponent<ButtonControls>();
        if (toggle != null && toggle._bToggleBtn)
        {
            var sprite = Comp<tk2dSprite>(toggle._goToggleBtn.transform.GetChild(0).gameObject);
            // The first child of the toggle carries the sprite; a sprite name ending in "1" reads
            // as on, any other name as off.
            return sprite != null && sprite.CurrentSpriteName != null ? "[" + (sprite.CurrentSpriteName.EndsWith("1") ? "on" : "off") + "]" : "";
        }
        var nav = go.GetComponent<ButtonNavigate>();
        // "(!)" marks a navigation button whose notification marker is shown.
        if (nav != null && nav._goNotificaion != null && nav._goNotificaion.activeSelf) return "(!)";
        GameObject locked = Child(go, "StoryLocked");
        if (locked != null && locked.activeSelf) return "(locked)";
        return "";
    }

    // ---- helpers ----

    // The components an object has (no lookup adds one, unlike GetComponent of an engine component).
    static IEnumerable<Component> Components(GameObject go) => go.components.ToList();

    /// <summary>
    /// Null entries are skipped, and the first component of the requested type wins.
    /// </summary>
    static T Comp<T>(GameObject go) where T : Component => Components(go).OfType<T>().FirstOrDefault(c => c != null);

    static GameObject Child(GameObject go, string name)
    {
        for (int i = 0; i < go.transform.childCount; i++)
            if (go.transform.GetChild(i).gameObject.name == name) return go.transform.GetChild(i).gameObject;
        return null;
    }

    static string Text(GameObject go) => go == null ? "" : Comp<EasyFontTextMesh>(go)?.Text ?? "";

    internal static T Private<T>(object o, string field) =>
        (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

    static string Capture(Action action)
    {
        TextWriter old = Console.Out;
        var buffer = new StringWriter();
        Console.SetOut(buffer);
        try { action(); }
        finally { Console.SetOut(old); }
        return buffer.ToString();
    }

    // The game's log lines, repeated ones folded.
    static string Logs(string log)
    {
        var s = new StringBuilder();
        string last = null;
        int count = 0;
        // Stack-trace lines are dropped, and the null added at the end flushes the last group. For
        // "a", "a", "b" the output is "log: a  (x2)" then "log: b"; empty lines are never printed.
        foreach (string line in log.Split('\n').Select(l => l.TrimEnd('\r')).Append(null))
        {
            if (line != null && (line.StartsWith("   at ") || line.StartsWith("--- End of"))) continue;
            if (line == last) { count++; continue; }
            if (!string.IsNullOrEmpty(last)) s.AppendLine("log: " + last + (count > 1 ? "  (x" + count + ")" : ""));
            last = line;
            count = 1;
        }
        return s.ToString();
    }

    // Exceptions the game's scripts threw since the last command (Unity logs them and goes on).
    string NewErrors()
    {
        var s = new StringBuilder();
        for (; errorsSeen < Engine.Errors.Count; errorsSeen++)
        {
            string[] lines = Engine.Errors[errorsSeen].Split('\n');
            // Each new error is shown by its first line plus the second line, if there is one.
            s.AppendLine("script error: " + lines[0].Trim() + (lines.Length > 1 ? " " + lines[1].Trim() : ""));
        }
        return s.ToString();
    }
}

/// <summary>On the camera: notes a frame in which it stood away from where ShakeCamera.Init put it.</summary>
public class CameraWatch : MonoBehaviour
{
    /// <summary>
    /// Once set, the flag stays true until the next command clears it.
    /// </summary>
    public bool _bShook;

    void Update()
    {
        // Every frame, the camera's local position is compared with ShakeCamera's private start
        // position; any difference counts as a shake.
        if (transform.localPosition != Shell.Private<Vector3>(GetComponent<ShakeCamera>(), "_v3StartPosition")) _bShook = true;
    }
}
