/*
 * Builds KTG's two gameplay scenes in code. BuildClassic and BuildSuper each create and tune their
 * own game mode object, then pass it to Build, which holds everything the two scenes share. Build
 * first makes the static prefabs (only when they are missing), then the camera, the four-tile
 * floor and its walls, the manager wired to those prefabs and This Guy, fourteen guys placed by
 * Guy, the pause menu and three parked projectiles. Every guy's bottle, coin, miss and blood
 * effect points at the same prefab objects held in the static fields.
 */
using UnityEngine;

namespace Player
{
    /// <summary>
    /// KTG's two gameplay scenes, KTG_Gameplay (Classic) and KTG_GameplaySuper (Sharpened): the
    /// gameplay manager with its effect prefabs, the mode, the camera, the floor and its walls, This
    /// Guy, two guys of each kind, the pause menu, and a knife, a shockwave and an explosion waiting
    /// off the floor (put one on a guy with `move`). The code has no spawner and no knife thrower:
    /// the guys are placed, and each starts its spawn as the scene starts.
    /// </summary>
    public static class KTGGameplayScene
    {
        /// <summary>Half the floor's side; the walls stand just outside it.</summary>
        public const float Half = 30f;

        // Prefabs (cloned only, kept across loads); made again after Host.Reset destroys them.
        static GameObject s_KnifeEffect, s_YinYangEffect, s_ShockwaveEffect, s_Blood, s_Bottle, s_Coin, s_Miss;

        public static void BuildClassic()
        {
            // The mode object is made before Build so that Build can hand it to the manager;
            // Classic's swarm list leaves out NORMAL and TOUGH.
            KTG_GameModeClassic mode = Kit.Add<KTG_GameModeClassic>("GameMode");
            mode.modeName = "CLASSIC";
            mode.maxSpeed = 20f;
            mode.maxTurn = 360f;
            mode.maxTurnAccel = 480f;
            mode.thatGuySwarmMod = 1f;
            mode.minSwarmDelay = 10f;
            mode.maxSwarmDelay = 20f;
            mode.minSwarmDuration = 5f;
            mode.maxSwarmDuration = 10f;
            mode.swarmTypes = new KTG_OtherGuy.GuyType[]
            {
                KTG_OtherGuy.GuyType.SAD, KTG_OtherGuy.GuyType.ANGRY, KTG_OtherGuy.GuyType.MANIC,
                KTG_OtherGuy.GuyType.RICH, KTG_OtherGuy.GuyType.COOL, KTG_OtherGuy.GuyType.SHY,
                KTG_OtherGuy.GuyType.OTHER,
            };
            Build(mode);
        }

        public static void BuildSuper()
        {
            // Sharpened tunes its pacing through point levels and three speed thresholds with
            // three matching gains, and splits the guy kinds into normal, special and boss groups.
            KTG_GameModeSuper mode = Kit.Add<KTG_GameModeSuper>("GameMode");
            mode.modeName = "SHARPENED";
            mode.maxSpeed = 24f;
            mode.maxTurn = 360f;
            mode.maxTurnAccel = 480f;
            mode.startPointsLevel = 1000;
            mode.pointsLevel = 6000;
            mode.speedThresholds = new float[] { 12f, 16f, 20f };
            mode.speedGains = new float[] { 0.7f, 0.5f, 0.3f };
            mode.minSwarmDelay = 10f;
            mode.maxSwarmDelay = 20f;
            mode.minSwarmDuration = 5f;
            mode.maxSwarmDuration = 10f;
            mode.normalTypes = new KTG_OtherGuy.GuyType[] { KTG_OtherGuy.GuyType.NORMAL, KTG_OtherGuy.GuyType.SAD, KTG_OtherGuy.GuyType.ANGRY, KTG_OtherGuy.GuyType.MANIC };
            mode.specialTypes = new KTG_OtherGuy.GuyType[] { KTG_OtherGuy.GuyType.RICH, KTG_OtherGuy.GuyType.COOL, KTG_OtherGuy.GuyType.SHY };
            mode.bossTypes = new KTG_OtherGuy.GuyType[] { KTG_OtherGuy.GuyType.TOUGH };
            mode.swarmOrder = new KTG_OtherGuy.GuyType[] { KTG_OtherGuy.GuyType.OTHER, KTG_OtherGuy.GuyType.OTHER, KTG_OtherGuy.GuyType.SPECIAL };
            Build(mode);
        }

        static void Build(KTG_GameMode mode)
        {
            // Must run before anything below, since the manager and the guys store the prefab
            // references at build time; on a first build they would otherwise get null.
            MakePrefabs();

            // The camera looks down on the floor; the background colour cycles (FillColorSwitch).
            GameObject camObj = Kit.Obj("Camera", null, new Vector3(0f, 60f, 0f));
            camObj.tag = "MainCamera";
            // A 90° pitch turns the camera's forward to -y, so from y = 60 it looks straight down,
            // with +z shown as up on screen.
            camObj.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            Camera cam = camObj.AddComponent<Camera>();
            camObj.AddComponent<FillColorSwitch>().maxLength = 4;

            GameObject arena = Kit.Obj("Arena");
            for (int x = 0; x < 2; x++)
            {
                for (int z = 0; z < 2; z++)
                {
                    // Tiles are numbered 2x + z + 1: x = 0, z = 0 gives Floor1 centred at (-15,
                    // -1, -15), and x = 1, z = 1 gives Floor4 at (15, -1, 15). With sides of Half,
                    // the four tiles together span -30 to 30 on both axes.
                    GameObject tile = Kit.Obj("Floor" + (2 * x + z + 1), arena, new Vector3((x - 0.5f) * Half, -1f, (z - 0.5f) * Half));
                    tile.layer = LayerMask.NameToLayer("Floor");
                    tile.AddComponent<BoxCollider>().size = new Vector3(Half, 1f, Half);
                    tile.AddComponent<KTG_FloorTile>();
                }
            }
            KTGScenes.Boundaries(arena, Half);

            KTG_GameplayManager manager = Kit.Add<KTG_GameplayManager>("GameplayManager");
            manager.mode = mode;
            manager.throwingKnifeEffect = s_KnifeEffect;
            manager.yinYangEffect = s_YinYangEffect;
            manager.shockwaveEffect = s_ShockwaveEffect;
            // This Guy starts in the middle of the floor, facing +z.
            manager.thisGuy = KTGScenes.ThisGuy(arena, Vector3.zero, Vector3.forward, cam);

            GameObject guys = Kit.Obj("Guys");
            // n runs across both passes: seven guys a pass, twice, gives indices 0 to 13. That
            // matches the 14 ring slots Guy divides the circle into, so no two guys share a slot.
            int n = 0;
            for (int i = 1; i <= 2; i++)
            {
                Guy<KTG_NormalGuy>(guys, "Normal" + i, "Normal", 100, n++, cam);
                Guy<KTG_SadGuy>(guys, "Sad" + i, "Sad", 150, n++, cam);
                KTG_AngryGuy angry = Guy<KTG_AngryGuy>(guys, "Angry" + i, "Angry", 200, n++, cam);
                // Every angry guy throws the same shared bottle prefab.
                angry.bottlePrefab = s_Bottle;
                // Quick off the mark, so a charge soon reaches chargeSpeed.
                angry.accelerationRate = 20f;
                angry.audio.clip = Kit.Clip("drinking", 1f);
                // Needs the child named Sprite that WalkSprite made under the guy. Find returns
                // null when there is none, and the next call would then throw.
                Shake shake = angry.transform.Find("Sprite").gameObject.AddComponent<Shake>();
                shake.local = true;
                shake.minShakeBounds = new Vector3(-0.2f, 0f, -0.2f);
                shake.maxShakeBounds = new Vector3(0.2f, 0f, 0.2f);
                shake.shakeSpeed = 4f;
                // This copies chargeDelay as it stands now, so the shake lasts as long as the
                // delay before a charge. Changing chargeDelay later does not change the shake.
                shake.shakeDuration = angry.chargeDelay;
                KTG_ManicGuy manic = Guy<KTG_ManicGuy>(guys, "Manic" + i, "Manic", 150, n++, cam);
                manic.minTurnDuration = 0.5f;
                manic.maxTurnDuration = 1.5f;
                manic.straightChance = 0.2f;
                KTG_RichGuy rich = Guy<KTG_RichGuy>(guys, "Rich" + i, "Rich", 500, n++, cam);
                // The Wallet hangs under the rich guy and starts dropping 3 to 5 coins, half a
                // second apart, as soon as it starts.
                Dispenser dispenser = Kit.Add<Dispenser>("Wallet", rich.gameObject);
                dispenser.item = s_Coin;
                dispenser.minDispensed = 3;
                dispenser.maxDispensed = 5;
                dispenser.delayTime = 0.5f;
                dispenser.dispenseOnStart = true;
                KTG_CoolGuy cool = Guy<KTG_CoolGuy>(guys, "Cool" + i, "Cool", 200, n++, cam);
                // Only cool guys get Flocking, which steers them by the headings of the flock's
                // members.
                cool.gameObject.AddComponent<Flocking>();
                KTG_ShyGuy shy = Guy<KTG_ShyGuy>(guys, "Shy" + i, "Shy", 300, n++, cam);
                shy.missPrefab = s_Miss;
            }

            GameObject ui = Kit.Obj("GameplayUI", null, new Vector3(0f, 100f, 0f));
            // The menu is created inactive, so it stays hidden until something activates it.
            KTG_PauseMenu pause = Kit.Add<KTG_PauseMenu>("PauseMenu", ui, false);
            pause.gameObject.AddComponent<AudioSource>();
            Kit.Label("Paused", pause.gameObject, "PAUSED");
            // Resume sends OptionSelected(0) and Exit sends OptionSelected(1). The order of
            // optionObjects below matches these values.
            GameObject resume = Kit.IntButton("Resume", pause.gameObject, pause.gameObject, "OptionSelected", 0, "RESUME");
            GameObject exit = Kit.IntButton("Exit", pause.gameObject, pause.gameObject, "OptionSelected", 1, "EXIT");
            // Exit sits two units below Resume.
            exit.transform.localPosition = new Vector3(0f, -2f, 0f);
            pause.optionObjects = new GameObject[] { resume, exit };
            pause.cursor = Kit.Sprite("Cursor", pause.gameObject, "Cursor").gameObject;
            manager.pauseMenu = pause.gameObject;

            // What a thrown knife, a shockwave and a bomb's explosion are when they reach a guy.
            BoxCollider knife = Projectile("Knife", new Vector3(0f, 0f, -50f)).AddComponent<BoxCollider>();
            knife.size = new Vector3(1f, 2f, 1f);
            knife.isTrigger = true;
            SphereCollider shockwave = Projectile("Shockwave", new Vector3(10f, 0f, -50f)).AddComponent<SphereCollider>();
            shockwave.radius = 3f;
            shockwave.isTrigger = true;
            SphereCollider explosion = Projectile("Explosion", new Vector3(20f, 0f, -50f)).AddComponent<SphereCollider>();
            explosion.radius = 3f;
            explosion.isTrigger = true;
        }

        /// <summary>A projectile on the Projectile layer, tagged with its name (what a guy checks).</summary>
        static GameObject Projectile(string name, Vector3 position)
        {
            GameObject go = Kit.Obj(name, null, position);
            go.layer = LayerMask.NameToLayer("Projectile");
            go.tag = name;
            Kit.Sprite("Sprite", go, name);
            return go;
        }

        /// <summary>A guy placed on a ring around the middle, walking across it. It sits on the
        /// Default layer, and a TimedActivation sends it StartSpawn on the first frame (what a spawner
        /// does to a new guy): it is half seen and cannot be hit until its Cooldown sends Spawned.</summary>
        static T Guy<T>(GameObject parent, string name, string animPrefix, int points, int index, Camera cam) where T : KTG_OtherGuy
        {
            // Slots sit 360/14 ≈ 25.7° apart. Index 0 sits at (0, 0, 18) and index 7 sits at 180°,
            // near (0, 0, -18). A radius of 18 keeps every guy well inside the floor's half-width
            // of 30.
            float angle = index * 360f / 14f;
            Vector3 position = Quaternion.Euler(0f, angle, 0f) * new Vector3(0f, 0f, 18f);
            GameObject go = Kit.Obj(name, parent, position);
            // A yaw of angle + 90 points the guy along the ring. Adding (index % 3) × 30 turns it
            // 0°, 30° or 60° further toward the middle. For example, index 4 sits at about 102.9°
            // and faces about 222.9°.
            go.transform.rotation = Quaternion.Euler(0f, angle + 90f + (index % 3) * 30f, 0f);
            T guy = go.AddComponent<T>();
            guy.animPrefix = animPrefix;
            guy.pointValue = points;
            guy.startingSpeed = 3f;
            guy.maxSpeed = 6f;
            guy.accelerationRate = 2f;
            guy.startingRotation = 45f;
            guy.maxRotation = 120f;
            guy.rotationAccelRate = 90f;
            guy.alertFade = 1f;
            go.AddComponent<Rigidbody>();
            go.AddComponent<SphereCollider>().radius = 1f;
            go.AddComponent<AudioSource>().playOnAwake = false;
            // The one-second cooldown is the spawn time between StartSpawn and Spawned.
            go.AddComponent<Cooldown>().time = 1f;
            TimedFactoryDestruction death = go.AddComponent<TimedFactoryDestruction>();
            death.delayTime = 3f;
            // Left disabled so it does not count down from scene start. Each guy's death delay is
            // three seconds.
            death.enabled = false;
            KTGScenes.WalkSprite(go, animPrefix + "UpWalk", cam);
            guy.thatGuySphere = Kit.Sprite("ThatGuySphere", go, "ThatGuySphere").gameObject;
            // The sphere is made now but hidden from the start.
            guy.thatGuySphere.SetActive(false);
            guy.deathEffect = s_Blood;

            TimedActivation spawn = Kit.Add<TimedActivation>("SpawnIn", go);
            // A zero delay delivers StartSpawn on the scene's first frame, which is why the guys
            // appear already spawning.
            spawn.timeDelay = 0f;
            spawn.setActive = false;
            spawn.target = go;
            spawn.message = "StartSpawn";
            return guy;
        }

        static void MakePrefabs()
        {
            // Only the knife effect is tested. All seven prefabs are made together, so one missing
            // prefab stands for all of them.
            if (s_KnifeEffect != null) return;
            s_KnifeEffect = Kit.Effect("ThrowingKnifeEffect", "Sprite", "KnifeBlood", 1f);
            s_KnifeEffect.AddComponent<ParticleSystem>();
            s_YinYangEffect = Kit.Effect("YinYangEffect", "Sprite", "YinYang", 1f);
            s_YinYangEffect.AddComponent<TrailRenderer>();
            s_ShockwaveEffect = Kit.Effect("ShockwaveEffect", "Sprite", "ShockwaveBlood", 1f);
            s_ShockwaveEffect.AddComponent<ParticleSystem>();
            s_Blood = Kit.Effect("BloodEffect", "Sprite", "Blood", 1f);
            s_Blood.AddComponent<ParticleSystem>();

            s_Bottle = Kit.Prefab("Bottle");
            // Bottles and coins are removed three seconds after cloning, and a miss after half a
            // second. The effects above are timed by their own TimedFactoryDestruction instead.
            s_Bottle.AddComponent<TimedDestruction>().delayTime = 3f;
            // Only the bottle's sprite turns to face a camera.
            Kit.Sprite("Sprite", s_Bottle, "Bottle").gameObject.AddComponent<Billboard>();
            s_Coin = Kit.Prefab("Coin");
            s_Coin.AddComponent<TimedDestruction>().delayTime = 3f;
            Kit.Sprite("Sprite", s_Coin, "Coin");
            s_Miss = Kit.Prefab("Miss");
            s_Miss.AddComponent<TimedDestruction>().delayTime = 0.5f;
            Kit.Sprite("Sprite", s_Miss, "Miss");
        }
    }
}
