// Scene 0, built in code as Unity would load it: the game's real scripts with their fields
// filled as those fields show they must be. Art and sound are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Scene
{
    const int ShadowLayer = 8;

    /// <summary>
    /// Host.Load runs this with Awake held back, so every field set below is in place before any
    /// script's Awake, which runs after the build over the objects that are shown.
    /// </summary>
    public static void Build()
    {
        var canvas = Part("Canvas", null, 0, 0);
        var gw = Part("GameWatcher", null, 0, 0).AddComponent<GameWatcher>();
        gw.gameObject.AddComponent<AudioSource>();
        gw.audioClip1 = Clip("BGM_Title");
        gw.audioClip2 = Clip("BGM_Select");
        gw.audioClip3 = Clip("BGM_Stage");
        gw.IsDemoPlay = true;
        // Fills arrays the script already holds, slot by slot with the index, so Message gets
        // "Message 0", "Message 1" and so on.
        Fill(gw.Message, "Message ");
        Fill(gw.StageTitleName, "StageTitleName ");
        Fill(gw.Serihu, "Serihu ");
        Fill(gw.ClearSerihu, "ClearSerihu ");
        gw.ShadowTimer = Ui<Text>("ShadowTimer", canvas);
        gw.PlayerMesseage = Ui<Text>("PlayerMesseage", canvas);
        gw.StageNumber = Ui<Text>("StageNumber", canvas);
        gw.TryingTime = Ui<Text>("TryingTime", canvas);
        gw.YourScore = Ui<Text>("YourScore", canvas);
        gw.TitleText = Ui<Text>("TitleText", canvas);
        gw.TitleNotise = Ui<Text>("TitleNotise", canvas);
        gw.VerText = Ui<Text>("VerText", canvas);
        gw.StageTitle = Ui<Text>("StageTitle", canvas);
        gw.StageOption = Ui<Text>("StageOption", canvas);
        gw.TitleBackGround = Ui<Image>("TitleBackGround", canvas);
        gw.MessagePanel = Ui<Image>("MessagePanel", canvas);
        // Only the three start buttons are active at first. The rest are inactive, so while they
        // stay that way the screen leaves them out and click cannot find them.
        gw.GameStart = Press("GameStart", canvas, gw.PushGamestart);
        gw.GameStart2 = Press("GameStart2", canvas, gw.Gamesetting);
        gw.GameStart3 = Press("GameStart3", canvas, gw.GameQuit);
        gw.NextStage = Press("NextStage", canvas, gw.NextStages, false);
        gw.RetryStage = Press("RetryStage", canvas, gw.Retry, false);
        gw.StageSelectL = Press("StageSelectL", canvas, gw.SSL, false);
        gw.StageSelectR = Press("StageSelectR", canvas, gw.SSR, false);
        gw.SelectStage = Press("SelectStage", canvas, gw.StageSelect, false);
        gw.FirstStage = Press("FirstStage", canvas, () => { }, false);
        gw.Effect1 = Effect("Effect1", false);
        gw.Effect2 = Effect("Effect2", true);

        var mt = Part("MemorizeTime", null, 0, 0).AddComponent<MemorizeTime>();
        // Each of the 12 slots gets the same defaults. The arrays must already hold at least 12
        // entries, or the build throws out of Host.Load.
        for (int i = 0; i < 12; i++)
        {
            mt.Def_RealTime[i] = 99999;
            mt.Def_Minute2[i] = 99;
            mt.Def_Second2[i] = 59;
        }

        var bullet = Bullet("Bullet", false);
        var shadowBullet = Bullet("S_Bullet", true);
        var sm = Part("StageManeger", null, 0, 0).AddComponent<StageManeger>();
        // Stage 0 puts its goal at x 8, on the near ground before the gap; the others put it at x
        // 26, on the far ground past it. All twelve share the two bullet prefabs.
        for (int i = 0; i < 12; i++) sm.Stage[i] = Stage(i == 0 ? 8 : 26, bullet, shadowBullet);
        Part("StageflagManeger", null, 0, 0).AddComponent<StageflagManeger>();

        var pose = Part("GamePose", canvas, 0, 0).AddComponent<GamePose>();
        pose.PosePanel = Part("PosePanel", canvas, 0, 0);
        pose.audiomixer = new AudioMixer { name = "MasterMixer" };
        for (int i = 0; i < 4; i++)
        {
            // This takes a copy on each pass. Without it the lambda would capture the loop's
            // single i, and a click after the loop would make every button pass 5; with the copy
            // they pass 1 to 4.
            int selected = i + 1;
            pose.SysButton[i] = Press("SysButton[" + i + "]", pose.PosePanel, () => pose.ButtonSetting(selected));
        }
        Action<float>[] volumes = { pose.SetMaster, pose.SetBGM, pose.SetSE };
        for (int i = 0; i < 3; i++)
        {
            pose.SoundComporser[i] = Ui<Slider>("SoundComporser[" + i + "]", pose.PosePanel);
            pose.SoundComporser[i].onValueChanged.AddListener(volumes[i]);
        }
        Action<bool>[] types = { pose.SSSSSS, pose.SSSSSS2 };
        for (int i = 0; i < 2; i++)
        {
            pose.ControlSet[i] = Ui<Toggle>("ControlSet[" + i + "]", pose.PosePanel);
            pose.ControlSet[i].onValueChanged.AddListener(types[i]);
        }
        // A toggle group: one turned on turns the other off.
        pose.ControlSet[0].onValueChanged.AddListener(on => { if (on) pose.ControlSet[1].onValueChanged.Invoke(false); });
        // Only true is relayed, as false, so the chain stops. Toggling ControlSet[0] calls
        // SSSSSS(true), then ControlSet[1]'s listeners with false: SSSSSS2(false) and its relay,
        // which ignores false.
        pose.ControlSet[1].onValueChanged.AddListener(on => { if (on) pose.ControlSet[0].onValueChanged.Invoke(false); });
        Press("Gamesetting2", pose.PosePanel, pose.Gamesetting2);

        var player = Part("Player", null, 0, 0, 0, "Player");
        var pm = player.AddComponent<Playermove>();
        Body(player);
        player.AddComponent<AudioSource>();
        // The player's starting state is set here, before Awake runs.
        pm.State = Playermove.GameState.StandbyTime;
        pm.audioClip1 = Clip("SE_1");
        pm.audioClip2 = Clip("SE_Jump");
        pm.audioClip3 = Clip("SE_Shadow");
        var death = Part("DeathEffect", null, 0, 0);
        death.AddComponent<SpriteRenderer>();
        death.AddComponent<EffectDirector>().CustomTime = 1;
        pm.Prefab = Host.Prefab(death);

        // The shadow starts at (50, 50), away from every stage box, and shares the Player tag. The
        // stub's tag search gives the first shown match in creation order, which is the Player
        // made above.
        var shadow = Part("ShadowMover", null, 50, 50, ShadowLayer, "Player");
        shadow.AddComponent<ShadowMover>();
        Body(shadow);
        // Its trigger box is on the shadow layer, so only shadow-layer boxes such as the
        // ShadowMover's set off its messages.
        Box(Part("CheckProgram", null, 0, 0, ShadowLayer), 1, 1, true).gameObject.AddComponent<CheckProgram>();
        Ui<Slider>("ShadowSlider", canvas).gameObject.AddComponent<SliderProgram>();
        for (int i = 0; i < 2; i++)
        {
            var title = Part("TitleTilemap" + i, null, 0, 0);
            title.AddComponent<Tilemap>();
            title.AddComponent<GameTitleScreen>().iseee = i == 1;
        }
    }

    // A stage: normal ground with a gap too wide to jump, the shadow world's floor across it and
    // a portal past it, the goal (before the gap when walking is all the stage gives), and one of each piece.
    static GameObject Stage(float goalX, GameObject bullet, GameObject shadowBullet)
    {
        var root = Part("Stage", null, 0, 0, 0, "Stage");
        root.AddComponent<FlagChanger>();
        root.AddComponent<NandeKonanoaruno>();

        var ground = Part("Normal", root, 0, 0, 0, "Normal");
        ground.AddComponent<Tilemap>();
        ground.AddComponent<TilemapRenderer>();
        ground.AddComponent<NormalRender>();
        // Normal ground spans x -11 to 11 with its top at y -1, and a wall stands at x -12 to -11.
        // The far ground spans 19 to 31, leaving a gap of 8 from x 11 to 19.
        Box(ground, 22, 1, false, 0, -1.5f);
        Box(ground, 1, 8, false, -11.5f, 2);
        Box(ground, 12, 1, false, 25, -1.5f);
        var floor = Part("Shadow", root, 0, 0, ShadowLayer, "Shadow");
        floor.AddComponent<Tilemap>();
        floor.AddComponent<TilemapRenderer>();
        floor.AddComponent<ShadowRender>();
        // The shadow floor spans x 0 to 20 at the same height, so it bridges the gap only on the
        // shadow layer; the portal at 21 sits just past its end.
        Box(floor, 20, 1, false, 10, -1.5f);
        Box(Part("Portal", root, 21, 0, ShadowLayer, "Portal"), 1, 1, true);
        Box(Part("Goal", root, goalX, 0, 0, "Goal"), 1, 1, true);
        Box(Part("MesseageChecker", root, 3, 0), 1, 1, true).gameObject.AddComponent<MesseageChecker>();
        // A 1 by 1 box centred at y -0.5 has its bottom at -1, resting on the floor's top; the
        // shadow enemy rests the same way on the shadow floor.
        Box(Part("Enemy", root, 10, -0.5f, 0, "ENEMY"), 1, 1, true);
        Box(Part("ShadowEnemy", root, 6, -0.5f, ShadowLayer, "ENEMY"), 1, 1, true);

        // Centred at y -0.75 with a height of 0.5, the switch also rests on y -1.
        var swich = Box(Part("SwichProgram", root, -2, -0.75f), 1, 0.5f, true).gameObject;
        swich.AddComponent<SpriteRenderer>();
        swich.AddComponent<SwichProgram>();
        // The gate is solid and has no Rigidbody2D, so the stub's physics pushes the player out of
        // it as it does out of ground.
        var gate = Box(Part("MovingGate", root, -6, 2.5f), 2, 0.5f).gameObject;
        gate.AddComponent<SpriteRenderer>();
        var mg = gate.AddComponent<MovingGate>();
        mg.MoveY = 0.02f;
        mg.Howlong = 1;
        var shooter = Part("ShooterProgram", root, -8, 4);
        // The shooter is turned 180 degrees about z. The stub's Translate works in the object's
        // own axes, so a local (0, 1) moves it by (0, -1) in the world.
        shooter.transform.localEulerAngles = new Vector3(0, 0, 180);
        shooter.AddComponent<SpriteRenderer>();
        var sp = shooter.AddComponent<ShooterProgram>();
        sp.FIRETime = 1;
        sp.IsSwiched = true;
        sp.Bullet = bullet;
        sp.S_Bullet = shadowBullet;
        var block = Box(Part("NormalGimics", root, 6, 2.5f, 0, "Normal"), 1, 1).gameObject;
        block.AddComponent<SpriteRenderer>();
        block.AddComponent<NormalGimics>();
        var shadowBlock = Box(Part("ShadowGimc", root, 4, 0, ShadowLayer, "Shadow"), 1, 1).gameObject;
        shadowBlock.AddComponent<SpriteRenderer>();
        shadowBlock.AddComponent<ShadowGimc>();
        // The stage becomes a prefab last, once every child hangs under it, so the whole stage
        // leaves the scene and runs only in copies.
        return Host.Prefab(root);
    }

    static GameObject Bullet(string name, bool shadow)
    {
        // A shadow bullet goes on the shadow layer, so it meets only shadow-world boxes; both
        // bullets are 0.5 triggers tagged ENEMY.
        var bullet = Part(name, null, 0, 0, shadow ? ShadowLayer : 0, "ENEMY");
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<ENegyBullet>().isssss = shadow;
        Box(bullet, 0.5f, 0.5f, true);
        return Host.Prefab(bullet);
    }

    static GameObject Effect(string name, bool shadow)
    {
        var effect = Part(name, null, 0, 0);
        effect.AddComponent<SpriteRenderer>();
        effect.AddComponent<EffectBlock>().isShadow = shadow;
        return Host.Prefab(effect);
    }

    static void Body(GameObject go)
    {
        // The Rigidbody2D gives the object gravity and push-out in the stub's physics; its box is
        // solid.
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>();
        Box(go, 1, 1);
    }

    static GameObject Part(string name, GameObject parent, float x, float y, int layer = 0, string tag = "Untagged")
    {
        // The constructor adds the object to the scene. Position is set after the parent, and the
        // stub's position is in world space, so x and y are world coordinates even under a parent.
        var go = new GameObject(name) { layer = layer, tag = tag };
        go.transform.parent = parent?.transform;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false, float x = 0, float y = 0)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // The offset is measured from the object's position and scales with it, so Box(ground, 22,
        // 1, false, 0, -1.5f) centres the box at (0, -1.5).
        box.offset = new Vector2(x, y);
        box.isTrigger = trigger;
        return box;
    }

    static T Ui<T>(string name, GameObject parent) where T : Component, new() => Part(name, parent, 0, 0).AddComponent<T>();

    static Button Press(string name, GameObject parent, Action onClick, bool shown = true)
    {
        var button = Ui<Button>(name, parent);
        button.onClick.AddListener(onClick);
        button.gameObject.SetActive(shown);
        return button;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static void Fill(string[] lines, string placeholder)
    {
        for (int i = 0; i < lines.Length; i++) lines[i] = placeholder + i;
    }
}
