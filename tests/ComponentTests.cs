/*
 * Drives the game's components through Host the way a scene would: each test builds objects and
 * sets inspector fields inside Host.Build, steps time with Host.Frame or Host.Run, then asserts
 * positions, rotations, colours, activation or object counts. Host is reset before every test,
 * while static engine values such as Random.seed and Time.fixedDeltaTime are set by the tests that
 * need them. Small helpers compare vectors with a tolerance, step exact frame counts, count active
 * objects by name, add the internal OverheadFollow by reflection and build a one-cache Factory
 * pool. Several expected values assume a frame of about 1/30 s, the fixed step the overhead test
 * sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Hears the messages the components send to a target.</summary>
    public class Listener : MonoBehaviour
    {
        /// <summary>
        /// Counts the Activated messages this object has received; the TimedActivation test reads
        /// it to see how many times each target was told.
        /// </summary>
        public int activated;
        /// <summary>
        /// SendMessage finds a method by name whatever its access, so this private method is
        /// reachable; each message adds exactly one.
        /// </summary>
        void Activated() { activated++; }
    }

    /// <summary>
    /// The generic components on the engine stand-in, each held as a scene holds it: an object, the
    /// component, its inspector values; then frames, then what the component did.
    /// </summary>
    public class ComponentTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so this runs before every test
        /// and gives Host a new path under the temp folder; the GUID in "N" form (32 hex digits, no
        /// dashes) keeps two tests from sharing one.
        /// </summary>
        public ComponentTests()
        {
            Host.Reset(Path.Combine(Path.GetTempPath(), "component-test-" + Guid.NewGuid().ToString("N")));
        }

        /// <summary>
        /// Steps exactly n single frames, and none for n of 0; used where a test counts frames
        /// instead of seconds.
        /// </summary>
        static void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(); }

        /// <summary>
        /// Passes when the distance between the two vectors is at most the tolerance; a tolerance
        /// of 0 demands the exact vector, which the Shake and LinearMove tests use to check an
        /// exact return or stop.
        /// </summary>
        static void Near(Vector3 want, Vector3 got, float tolerance = 0.01f)
        {
            Assert.True((want - got).magnitude <= tolerance, "wanted " + want + ", got " + got);
        }

        /// <summary>
        /// Counts only objects that are active in the hierarchy, so inactive pooled clones, or
        /// active ones under an inactive parent, are left out.
        /// </summary>
        static int ActiveNamed(string name) { return Host.Objects.FindAll(o => o.name == name && o.activeInHierarchy).Count; }

        [Fact]
        public void JumpToPosition_NearTheTriggerPoint_JumpsToTheJumpPoint()
        {
            GameObject sky = null, cloud = null;
            Host.Build(() =>
            {
                sky = Kit.Obj("Sky");
                JumpToPosition jump = sky.AddComponent<JumpToPosition>();
                jump.triggerPoint = new Vector3(5, 0, 0);
                jump.jumpPoint = new Vector3(-5, 0, 0);
                // local: the trigger is read in the parent's space, which sits at x 100
                cloud = Kit.Obj("Cloud", Kit.Obj("Rail", null, new Vector3(100, 0, 0)), new Vector3(4.95f, 0, 0));
                JumpToPosition local = cloud.AddComponent<JumpToPosition>();
                local.local = true;
                local.triggerPoint = new Vector3(5, 0, 0);
                local.jumpPoint = new Vector3(-5, 0, 0);
            });
            // Sky starts at the origin, far from its trigger at x 5, so it stays. Cloud sits at
            // local 4.95 under a rail at x 100, world 104.95; its local trigger is matched in
            // local space, so it jumps to local -5, which is world 95.
            Host.Frame();
            Near(Vector3.zero, sky.transform.position);
            Near(new Vector3(95, 0, 0), cloud.transform.position);

            // Moving Sky to within 0.05 of its world trigger makes it jump on the next frame.
            sky.transform.position = new Vector3(4.95f, 0, 0);
            Host.Frame();
            Near(new Vector3(-5, 0, 0), sky.transform.position);
        }

        [Fact]
        public void Launch_AfterItsDelayOrOnLaunchIt_ThrowsTheBodyWithinItsForces()
        {
            Rigidbody coin = null, crate = null;
            Host.Build(() =>
            {
                coin = Kit.Add<Rigidbody>("Coin");
                coin.isKinematic = true;
                Launch launch = coin.gameObject.AddComponent<Launch>();
                launch.upwardForceMin = 4; launch.upwardForceMax = 6;
                launch.lateralForceMin = 2; launch.lateralForceMax = 3;
                launch.launchDelayMin = 0.2f; launch.launchDelayMax = 0.3f;
                crate = Kit.Add<Rigidbody>("Crate");
                // A 5 s delay keeps the crate from launching itself during the half second this
                // test runs, so it moves only when LaunchIt is sent.
                crate.gameObject.AddComponent<Launch>().SetLaunchDelay(5f);
            });
            // The coin's delay lies between 0.2 and 0.3 s, so at 0.1 s it is still kinematic and
            // still; by 0.5 s in all it must have launched.
            Host.Run(0.1f);
            Assert.True(coin.isKinematic);
            Assert.Equal(Vector3.zero, coin.velocity);

            Host.Run(0.4f);
            Assert.False(coin.isKinematic);
            Vector3 v = coin.velocity;
            Assert.InRange(v.y, 4f, 6f);
            // The sideways part is measured on the horizontal plane only, with a little slack at
            // each end for float rounding.
            Assert.InRange(new Vector3(v.x, 0, v.z).magnitude, 1.999f, 3.001f);
            Assert.True(coin.transform.position.y > 0, "the thrown body moves");

            Assert.Equal(Vector3.zero, crate.velocity);
            crate.gameObject.SendMessage("LaunchIt");
            // The vertical part must be 5; with a sideways 3 the total is the square root of 25 +
            // 9, about 5.83.
            Assert.InRange(crate.velocity.y, 4.999f, 5.001f);
            Assert.InRange(crate.velocity.magnitude, 5.8f, 5.9f); // up 5, sideways 3
        }

        [Fact]
        public void LerpFollowAndOverheadFollow_FollowTheTargetWithTheOffset()
        {
            GameObject target = null, lerp = null, overhead = null;
            Host.Build(() =>
            {
                target = Kit.Obj("Hero", null, new Vector3(1, 0, 0));
                LerpFollow follow = Kit.Add<LerpFollow>("Camera");
                follow.target = target;
                follow.offset = new Vector3(0, 5, -2);
                follow.speed = 5;
                lerp = follow.gameObject;
                // OverheadFollow is internal to the scripts: a scene can hold it, a test reaches it by reflection
                overhead = Kit.Obj("Overhead");
                Component c = overhead.AddComponent(typeof(LerpFollow).Assembly.GetType("OverheadFollow"));
                c.GetType().GetField("target").SetValue(c, target);
                c.GetType().GetField("offset").SetValue(c, new Vector3(0, 10, 0));
                c.GetType().GetField("speed").SetValue(c, 4f);
            });
            // The first frame puts both followers exactly at target plus offset, (1,5,-2) and
            // (1,10,0), with no easing from where they were placed.
            Host.Frame();
            Near(new Vector3(1, 5, -2), lerp.transform.position);
            Near(new Vector3(1, 10, 0), overhead.transform.position);

            // After the target jumps 10 units, one frame at 1/30 s lets the overhead follower move
            // only 4/30, about 0.13, giving x near 1.13.
            target.transform.position = new Vector3(11, 0, 0);
            Host.Frame();
            Assert.InRange(lerp.transform.position.x, 1.5f, 10f); // eases, does not jump
            Assert.InRange(overhead.transform.position.x, 1.01f, 1.2f); // 4 units a second

            // At 4 units a second the 10 units take 2.5 s, so 3 s is enough for both followers to
            // arrive.
            Host.Run(3f);
            Near(new Vector3(11, 5, -2), lerp.transform.position, 0.02f);
            Near(new Vector3(11, 10, 0), overhead.transform.position);
        }

        // An OverheadFollow on a new object (internal to the scripts: reached by reflection), snapping to its aim.
        static Transform Overhead(string name, GameObject target, Vector3 offset, bool offsetInWorld, float velProj)
        {
            // GetType returns null when no type has this name, and GetField finds only public
            // fields; a renamed type or field fails here with a null reference.
            Type type = typeof(LerpFollow).Assembly.GetType("OverheadFollow");
            Component c = Kit.Obj(name).AddComponent(type);
            type.GetField("target").SetValue(c, target);
            type.GetField("offset").SetValue(c, offset);
            type.GetField("offsetInWorld").SetValue(c, offsetInWorld);
            type.GetField("velProj").SetValue(c, velProj);
            // Returns the follower's transform so the caller can read its world position after
            // frames.
            return c.transform;
        }

        [Fact]
        public void OverheadFollow_LeadsAKinematicTargetByItsMotion_AndTurnsALocalOffsetWithTheTarget()
        {
            Time.fixedDeltaTime = 1f / 30; // one fixed step a frame, as the cart moves once a frame
            GameObject cart = null, tank = null;
            Transform lead = null, behind = null;
            Host.Build(() =>
            {
                cart = Kit.Add<Rigidbody>("Cart").gameObject;
                // Kinematic and moved by writing its position, so the only motion the follower can
                // lead by is how that position changes from step to step.
                cart.rigidbody.isKinematic = true;
                lead = Overhead("Lead", cart, Vector3.zero, true, 1f);
                tank = Kit.Obj("Tank", null, new Vector3(10, 0, 0));
                tank.transform.rotation = Quaternion.Euler(0, 90, 0); // facing +x
                behind = Overhead("Behind", tank, new Vector3(0, 0, -5), false, 0f);
            });
            // Five frames of 0.1 put the cart at x 0.5, moving 3 units a second; with velProj 1
            // the lead point is 0.5 + 3 = 3.5.
            for (int i = 0; i < 5; i++)
            {
                cart.transform.position += new Vector3(0.1f, 0, 0); // 3 units a second
                Host.Frame();
            }
            Near(new Vector3(3.5f, 0, 0), lead.position); // 1 s ahead of 0.5
            // The tank at x 10, turned 90 degrees about y, maps the local offset (0,0,-5) to world
            // (-5,0,0), placing the follower at (5,0,0); offsetInWorld false is what makes the
            // offset turn.
            Near(new Vector3(5, 0, 0), behind.position);
        }

        [Fact]
        public void LookAt_TurnsTowardOrAwayFromTheTarget()
        {
            Transform target = null, toward = null, away = null, flat = null;
            Host.Build(() =>
            {
                target = Kit.Obj("Bell", null, new Vector3(10, 0, 0)).transform;
                LookAt look = Kit.Add<LookAt>("Toward");
                look.target = target;
                toward = look.transform;
                LookAt invert = Kit.Add<LookAt>("Away");
                invert.target = target;
                invert.invert = true;
                away = invert.transform;
                LookAt level = Kit.Obj("Flat", null, new Vector3(0, -10, 0)).AddComponent<LookAt>();
                level.target = target;
                level.lockY = true;
                flat = level.transform;
            });
            // Toward faces along +x to the bell and Away the opposite way. Flat sits 10 below the
            // bell, but lockY keeps its forward level instead of tilting up 45 degrees.
            Host.Frame();
            Near(Vector3.right, toward.forward);
            Near(Vector3.left, away.forward);
            Near(Vector3.right, flat.forward);

            // Moving the target behind the origin must turn Toward to face -z, showing it re-aims
            // every frame rather than once.
            target.position = new Vector3(0, 0, -10);
            Host.Frame();
            Near(Vector3.back, toward.forward);
        }

        [Fact]
        public void ObjectSelector_KeepsOneActive_AndAHigherPriorityOneHolds()
        {
            ObjectSelector selector = null;
            GameObject a = null, b = null, c = null;
            Host.Build(() =>
            {
                selector = Kit.Add<ObjectSelector>("Faces");
                a = Kit.Obj("Calm", selector.gameObject);
                b = Kit.Obj("Alarm", selector.gameObject);
                c = Kit.Obj("Happy", selector.gameObject);
                selector.objects = new GameObject[] { a, b, c };
                selector.priorities = new int[] { 0, 5, 0 };
            });
            // Asserted before any frame, so whatever Build runs has already left only the first
            // object active.
            Assert.True(a.activeSelf && !b.activeSelf && !c.activeSelf);

            selector.Select(1);
            Assert.True(!a.activeSelf && b.activeSelf && !c.activeSelf);
            // Alarm's priority 5 outranks Happy's 0, so this selection is refused while Alarm is
            // active and Alarm stays selected.
            selector.Select(2);
            Assert.True(b.activeSelf && !c.activeSelf);
            Assert.Same(b, selector.GetSelectedObject());

            selector.DeactivateAll();
            Assert.False(selector.GetAnyActive());
            // With nothing active nothing outranks Happy, so the same selection now succeeds.
            selector.Select(2);
            Assert.True(!a.activeSelf && !b.activeSelf && c.activeSelf);
        }

        [Fact]
        public void PlayParticleOnEnable_PlaysWhileEnabled()
        {
            ParticleSystem sparks = null;
            Host.Build(() =>
            {
                sparks = Kit.Add<ParticleSystem>("Sparks");
                sparks.gameObject.AddComponent<PlayParticleOnEnable>();
            });
            // Playing right after Build, then stopping and restarting with each SetActive call,
            // with no frame in between.
            Assert.True(sparks.isPlaying);
            sparks.gameObject.SetActive(false);
            Assert.False(sparks.isPlaying);
            sparks.gameObject.SetActive(true);
            Assert.True(sparks.isPlaying);
        }

        [Fact]
        public void Shake_Activated_ShakesAboutItsOriginAndReturns()
        {
            // the return runs at the last interval's speed, slow after a near point: a fixed seed
            UnityEngine.Random.seed = 7;
            Shake shake = null;
            Host.Build(() =>
            {
                // as a patient's face: local, up and down, a new point every 0.1 s
                shake = Kit.Obj("Face", Kit.Obj("Patient", null, new Vector3(3, 0, 0)), new Vector3(0, 1, 0)).AddComponent<Shake>();
                shake.local = true;
                shake.minShakeBounds = new Vector3(0, -2, 0);
                shake.maxShakeBounds = new Vector3(0, 2, 0);
                shake.shakeIntervalTime = 0.1f;
                shake.shakeSpeed = 1;
                shake.shakeDuration = 0.6f;
            });
            // One frame leaves the shake disabled and the face exactly at its local (0,1,0).
            Host.Frame();
            Assert.False(shake.enabled);
            Near(new Vector3(0, 1, 0), shake.transform.localPosition, 0f);

            shake.Activate();
            float farthest = 0;
            // Fifteen frames fall inside the 0.6 s shake; x and z must stay exactly 0 because the
            // bounds are 0 on those axes, and farthest keeps the largest distance from the origin
            // along y.
            for (int i = 0; i < 15; i++)
            {
                Host.Frame();
                Vector3 p = shake.transform.localPosition;
                Assert.True(p.x == 0 && p.z == 0, "shakes along y only: " + p);
                farthest = Math.Max(farthest, Math.Abs(p.y - 1));
            }
            Assert.True(farthest > 0.1f, "it shook");

            // Two more seconds must end the shake, disable it and put the face back exactly at its
            // origin, tolerance 0.
            Host.Run(2f);
            Assert.False(shake.enabled);
            Near(new Vector3(0, 1, 0), shake.transform.localPosition, 0f);
        }

        [Fact]
        public void RotationalShake_ShakingOrActivatedLater_TurnsAboutItsOriginAndReturns()
        {
            RotationalShake[] bells = new RotationalShake[2];
            Host.Build(() =>
            {
                for (int b = 0; b < 2; b++)
                {
                    bells[b] = Kit.Add<RotationalShake>("Bell" + b);
                    bells[b].minShakeBounds = new Vector3(0, 0, -10);
                    bells[b].maxShakeBounds = new Vector3(0, 0, 10);
                    bells[b].shakeSpeed = 200;
                    bells[b].shakeDuration = 0.5f;
                }
                // Bell0 starts shaking from its placed state; Bell1 only when Activate is called
                // after the first frame.
                bells[0].shaking = true;
            });
            // Bell1 is placed idle and started after its first frame.
            Host.Frame();
            bells[1].Activate();
            float[] farthest = new float[2];
            // Twelve frames record how far each bell turns from identity; more than one degree
            // counts as turning.
            for (int i = 0; i < 12; i++)
            {
                Host.Frame();
                for (int b = 0; b < 2; b++)
                    farthest[b] = Math.Max(farthest[b], Quaternion.Angle(Quaternion.identity, bells[b].transform.rotation));
            }
            // Three seconds outlast the 0.5 s shakes, after which both must be disabled and within
            // 0.01 degrees of their start.
            Host.Run(3f);
            for (int b = 0; b < 2; b++)
            {
                Assert.True(farthest[b] > 1f, "it turned");
                Assert.False(bells[b].enabled);
                Assert.True(Quaternion.Angle(Quaternion.identity, bells[b].transform.rotation) < 0.01f);
            }
        }

        [Fact]
        public void RotationalShake_IdleKeepsItsTurn_AndAShakeStoppedEarlyStartsAgain()
        {
            RotationalShake bell = null;
            Quaternion tilted = Quaternion.Euler(0, 0, 30);
            Host.Build(() =>
            {
                bell = Kit.Add<RotationalShake>("Bell");
                bell.transform.rotation = tilted;
                bell.minShakeBounds = new Vector3(0, 0, -10);
                bell.maxShakeBounds = new Vector3(0, 0, 10);
                bell.shakeSpeed = 200;
                bell.shakeDuration = 5f;
            });
            // An idle bell disables itself on its first frame and keeps its 30 degree tilt instead
            // of snapping to identity.
            Host.Frame();
            Assert.False(bell.enabled);
            Assert.True(Quaternion.Angle(tilted, bell.transform.rotation) < 0.01f, "an idle bell keeps its turn");

            bell.Activate();
            Host.Run(0.3f);
            // Stops the 5 s shake after 0.3 s; the following second lets it settle and disable
            // itself.
            bell.Deactivate();
            Host.Run(1f);
            Assert.False(bell.enabled);
            // Activate must enable it again even though the earlier shake was cut short.
            bell.Activate();
            Assert.True(bell.enabled, "a shake stopped early starts again");
        }

        [Fact]
        public void FillColorSwitch_CyclesTheAddedColoursAtItsCurrentDelay()
        {
            Color black = new Color(0, 0, 0), red = new Color(1, 0, 0), blue = new Color(0, 0, 1);
            Camera cam = null;
            FillColorSwitch fill = null;
            Host.Build(() =>
            {
                cam = Kit.Add<Camera>("Camera");
                cam.backgroundColor = black;
                fill = cam.gameObject.AddComponent<FillColorSwitch>();
                fill.maxLength = 3;
            });
            // One frame runs before any colour is added, with only the camera's black known.
            Host.Frame();
            fill.AddColor(red);
            fill.AddColor(blue);
            // as KTG's modes do when This Guy speeds up: a shorter hold than maxSwitchDelay
            fill.curSwitchDelay = 0.2f;
            List<Color> seen = new List<Color> { cam.backgroundColor };
            for (int i = 0; i < 60; i++)
            {
                Host.Frame();
                // Only changes are recorded, so a colour held over many frames appears once.
                if (cam.backgroundColor != seen[seen.Count - 1]) seen.Add(cam.backgroundColor);
            }
            // Sixty frames, about 2 s, at a 0.2 s hold give roughly ten switches, enough for six
            // entries; black returns as part of the three-colour cycle.
            Assert.Equal(new[] { black, red, blue, black, red, blue }, seen.GetRange(0, 6));
        }

        [Fact]
        public void SendActivation_TargetsFollowItsActivation_OrTheOpposite()
        {
            GameObject lamp = null, light = null, shade = null;
            Host.Build(() =>
            {
                lamp = Kit.Obj("Lamp");
                light = Kit.Obj("Light", null, false);
                shade = Kit.Obj("Shade");
                lamp.AddComponent<SendActivation>().targets = new GameObject[] { light };
                SendActivation inverted = lamp.AddComponent<SendActivation>();
                inverted.targets = new GameObject[] { shade };
                inverted.invert = true;
            });
            // Right after Build, Light, made inactive, follows the active lamp on, and the
            // inverted Shade goes off.
            Assert.True(light.activeSelf && !shade.activeSelf);
            // Each SetActive on the lamp flips both targets at once, with no frame needed.
            lamp.SetActive(false);
            Assert.True(!light.activeSelf && shade.activeSelf);
            lamp.SetActive(true);
            Assert.True(light.activeSelf && !shade.activeSelf);
        }

        [Fact]
        public void TimedDestruction_DestroysTheObjectAfterItsDelay_NotBefore()
        {
            GameObject smoke = null;
            Host.Build(() => { smoke = Kit.Add<TimedDestruction>("Smoke").gameObject; smoke.GetComponent<TimedDestruction>().delayTime = 0.5f; });
            Host.Run(0.4f);
            // Unity's overloaded equality makes a destroyed object compare equal to null, although
            // the C# reference is still held.
            Assert.True(smoke != null);
            Host.Run(0.2f);
            Assert.True(smoke == null);
            // The destroyed object is also gone from Host's lookup by name.
            Assert.Null(Host.Find("Smoke"));
        }

        [Fact]
        public void Tweens_MoveScaleAndTurnOverTheirTime()
        {
            Transform mover = null, dropper = null, grower = null, turner = null;
            Host.Build(() =>
            {
                TweenMoveTo to = Kit.Add<TweenMoveTo>("Mover");
                to.destination = new Vector3(10, 0, 0);
                to.onStart = true;
                mover = to.transform;
                TweenMoveFrom from = Kit.Add<TweenMoveFrom>("Dropper");
                from.destination = new Vector3(0, 10, 0);
                from.onStart = true;
                dropper = from.transform;
                TweenScaleTo scale = Kit.Add<TweenScaleTo>("Grower");
                scale.scale = new Vector3(3, 3, 3);
                scale.onStart = true;
                grower = scale.transform;
                TweenRotateBy rotate = Kit.Add<TweenRotateBy>("Turner");
                rotate.rotateVec = new Vector3(0, 90, 0);
                rotate.time = 1;
                rotate.onStart = true;
                turner = rotate.transform;
            });
            Near(new Vector3(0, 10, 0), dropper.position); // MoveFrom starts at its destination

            // Half way through, each is about half done: x 5, y down from 10 to 5, scale from 1 to
            // 2, and a turn near 45 degrees; the tolerances allow for easing and frame rounding.
            Host.Run(0.5f);
            Near(new Vector3(5, 0, 0), mover.position, 0.2f);
            Near(new Vector3(0, 5, 0), dropper.position, 0.2f);
            Near(new Vector3(2, 2, 2), grower.localScale, 0.1f);
            Assert.InRange(turner.eulerAngles.y, 40f, 50f);

            // By 1.2 s every tween has ended on its target.
            Host.Run(0.7f);
            Near(new Vector3(10, 0, 0), mover.position);
            Near(Vector3.zero, dropper.position);
            Near(new Vector3(3, 3, 3), grower.localScale);
            Assert.InRange(turner.eulerAngles.y, 85f, 93f); // about 90: its first step turns by zero
            float turned = turner.eulerAngles.y;
            // Another half second must leave the angle exactly the same, showing the turn stopped
            // instead of going on.
            Host.Run(0.5f);
            Assert.Equal(turned, turner.eulerAngles.y);

            mover.gameObject.SetActive(false); // a pooled effect put away goes back to its start
            Near(Vector3.zero, mover.position);
        }

        [Fact]
        public void LinearMove_MovesForItsDuration_StopsAtTheEnd_AndRestartsOnEnable()
        {
            LinearMove move = null;
            Host.Build(() =>
            {
                move = Kit.Add<LinearMove>("Spark");
                move.velocity = new Vector3(3, 0, 0);
                move.moveDuration = 1;
                move.resetOnEnable = true;
            });
            // 3 units a second for 0.5 s is 1.5; the 0.11 tolerance covers one frame's step of
            // 3/30 = 0.1.
            Host.Run(0.5f);
            Near(new Vector3(1.5f, 0, 0), move.transform.position, 0.11f);
            // Stops exactly at 3, the velocity times the 1 s duration, and stays there.
            Host.Run(1f);
            Near(new Vector3(3, 0, 0), move.transform.position, 0f);
            Host.Run(0.5f);
            Near(new Vector3(3, 0, 0), move.transform.position, 0f);

            move.gameObject.SetActive(false);
            // With resetOnEnable, reactivating puts it back exactly at the origin at once, and the
            // run starts over.
            move.gameObject.SetActive(true);
            Near(Vector3.zero, move.transform.position, 0f);
            Host.Run(0.5f);
            Near(new Vector3(1.5f, 0, 0), move.transform.position, 0.11f);
        }

        [Fact]
        public void LinearMove_MoveFromToWhileDisabled_EndsAtTheGivenPoint()
        {
            LinearMove move = null;
            Host.Build(() =>
            {
                move = Kit.Add<LinearMove>("Spark");
                move.velocity = new Vector3(3, 0, 0);
                move.moveDuration = 1;
                move.speed = 4;
            });
            // After 1.5 s the 1 s run at velocity 3 is over.
            Host.Run(1.5f);
            move.enabled = false;
            // From (0,2,0) to (0,6,0) is 4 units, which at speed 4 takes 1 s; the test asserts it
            // still ends exactly at (0,6,0) although the component was disabled first.
            move.MoveFromTo(new Vector3(0, 2, 0), new Vector3(0, 6, 0));
            Host.Run(1.5f);
            Near(new Vector3(0, 6, 0), move.transform.position, 0f);
        }

        [Fact]
        public void RandomSpin_Looping_RocksAboutItsStartAndDeactivateRestoresIt()
        {
            RandomSpin spin = null;
            Host.Build(() =>
            {
                // as a dying patient's face: activated by code, rocking 30 degrees each way
                spin = Kit.Add<RandomSpin>("Face");
                // Equal min and max make each swing exactly 30 degrees over 0.5 s, with no
                // randomness.
                spin.minSpin = spin.maxSpin = new Vector3(0, 0, 30);
                spin.minSpinDuration = spin.maxSpinDuration = 0.5f;
                spin.loop = true;
            });
            // Its first frame leaves it disabled until code activates it.
            Host.Frame();
            Assert.False(spin.enabled);

            spin.Activate();
            float low = 0, high = 0;
            for (int i = 0; i < 90; i++)
            {
                Host.Frame();
                // DeltaAngle maps eulerAngles.z from 0..360 into -180..180, so 330 reads as -30.
                float z = Mathf.DeltaAngle(0, spin.transform.eulerAngles.z);
                low = Math.Min(low, z);
                high = Math.Max(high, z);
            }
            Assert.InRange(low, -35f, -25f);
            Assert.InRange(high, 25f, 35f);

            // Deactivate disables it and restores the start rotation at once, with no frame run.
            spin.Deactivate();
            Assert.False(spin.enabled);
            Assert.True(Quaternion.Angle(Quaternion.identity, spin.transform.rotation) < 0.01f);
        }

        [Fact]
        public void SpriteColorBlink_BlinksAfterItsDelay_AndDeactivateLeavesTheOffColor()
        {
            SpriteColorBlink blink = null;
            UISprite face = null;
            Color on = new Color(1, 0, 0, 1), off = new Color(0, 0, 1, 1);
            Host.Build(() =>
            {
                blink = Kit.Add<SpriteColorBlink>("Patient");
                blink.initialDelay = 0.15f; // 4.5 frames
                blink.onPeriod = 0.2f;      // off at 0.35: 10.5 frames
                blink.offPeriod = 0.3f;     // on at 0.65: 19.5 frames
                blink.onColor = on;
                blink.offColor = off;
                blink.onStart = true;
                face = Kit.Sprite("Face", blink.gameObject);
            });
            Frames(4);
            Assert.Equal(Color.white, face.color);
            Frames(1);
            Assert.Equal(on, face.color);
            Frames(5);
            Assert.Equal(on, face.color);
            Frames(1);
            Assert.Equal(off, face.color);
            Frames(8);
            Assert.Equal(off, face.color);
            Frames(1);
            Assert.Equal(on, face.color);

            // After Deactivate and a second more, the face shows the off colour and stays there.
            blink.Deactivate();
            Host.Run(1f);
            Assert.Equal(off, face.color);
        }

        [Fact]
        public void TimedActivation_AfterItsDelay_SetsItsObjectAndTellsTheTarget_AgainOnEnable()
        {
            GameObject popup = null;
            Listener listener = null, ringer = null;
            Host.Build(() =>
            {
                // left active (setActive true): it tells its target once
                ringer = Kit.Add<Listener>("Ringer");
                TimedActivation bell = Kit.Add<TimedActivation>("Bell");
                bell.timeDelay = 0.5f;
                bell.target = ringer.gameObject;
                listener = Kit.Add<Listener>("Patient");
                TimedActivation timed = Kit.Add<TimedActivation>("Popup");
                timed.timeDelay = 0.5f;
                timed.setActive = false;
                timed.target = listener.gameObject;
                popup = timed.gameObject;
            });
            // At 0.4 s neither timer has fired.
            Host.Run(0.4f);
            Assert.True(popup.activeSelf);
            Assert.Equal(0, listener.activated);
            Host.Run(0.2f);
            // At 0.6 s the popup has switched itself off and told its target exactly once.
            Assert.False(popup.activeSelf);
            Assert.Equal(1, listener.activated);

            // Reactivating restarts the 0.5 s countdown, so it switches off and tells the target
            // again.
            popup.SetActive(true);
            Host.Run(0.4f);
            Assert.True(popup.activeSelf);
            Host.Run(0.2f);
            Assert.False(popup.activeSelf);
            Assert.Equal(2, listener.activated);
            // The bell stays active, so it is never enabled again and its ringer hears it only
            // once.
            Assert.Equal(1, ringer.activated);
        }

        [Fact]
        public void TimedFactoryDestruction_WithoutAPool_DestroysOrOnlyDeactivates()
        {
            GameObject blood = null, mark = null;
            Host.Build(() =>
            {
                blood = Kit.Add<TimedFactoryDestruction>("Blood").gameObject;
                blood.GetComponent<TimedFactoryDestruction>().delayTime = 0.5f;
                mark = Kit.Add<TimedFactoryDestruction>("Mark").gameObject;
                mark.GetComponent<TimedFactoryDestruction>().delayTime = 0.5f;
                mark.GetComponent<TimedFactoryDestruction>().fallbackDestroy = false;
            });
            // Both still present and active before their 0.5 s delay.
            Host.Run(0.4f);
            Assert.True(blood != null && mark.activeSelf);
            Host.Run(0.2f);
            // With no pool, Blood is destroyed, while Mark, with fallbackDestroy off, is only
            // deactivated.
            Assert.True(blood == null);
            Assert.True(mark != null && !mark.activeSelf);
        }

        // A Factory with one ObjectCache of size clones of a "Coin" prefab that puts itself back after 0.55 s.
        static ObjectCache Pool(out GameObject coin, int size)
        {
            GameObject prefab = Kit.Prefab("Coin");
            // Each clone puts itself back 0.55 s after it is handed out.
            prefab.AddComponent<TimedFactoryDestruction>().delayTime = 0.55f;
            Factory factory = Kit.Add<Factory>("Factory");
            ObjectCache cache = Kit.Add<ObjectCache>("CoinCache", factory.gameObject);
            cache.prefab = prefab;
            cache.cacheSize = size;
            // The factory knows one cache, which holds size clones of this prefab.
            factory.caches = new ObjectCache[] { cache };
            coin = prefab;
            return cache;
        }

        [Fact]
        public void Dispenser_ThroughFactoryPool_HandsOutPooledCoinsThatGoBackOnTheirTimer()
        {
            ObjectCache cache = null;
            GameObject coin = null, spout = null;
            Host.Build(() =>
            {
                cache = Pool(out coin, 3);
                Dispenser dispenser = Kit.Obj("Spout", null, new Vector3(2, 3, 0)).AddComponent<Dispenser>();
                dispenser.item = coin;
                dispenser.minDispensed = dispenser.maxDispensed = 2;
                dispenser.delayTime = 0.25f;
                dispenser.dispenseOnStart = true;
                dispenser.destroyOnCompletion = true;
                spout = dispenser.gameObject;
            });
            // The cache makes its three clones at Build, all inactive until handed out.
            Assert.Equal(3, cache.transform.childCount);
            Assert.Equal(0, ActiveNamed("Coin(Clone)"));

            // The first coin comes on the first frame, at the spout's position and parented under
            // the cache.
            Host.Frame();
            Assert.Equal(1, ActiveNamed("Coin(Clone)"));
            GameObject first = Host.Find("Coin(Clone)");
            Assert.Same(cache.transform, first.transform.parent);
            Near(new Vector3(2, 3, 0), first.transform.position);

            // Ten frames in all, about 0.33 s, pass the 0.25 s delay once, making two coins; that
            // reaches the count, so the spout destroys itself.
            Frames(9);
            Assert.Equal(2, ActiveNamed("Coin(Clone)"));
            Assert.True(spout == null, "the dispenser is done");

            // Thirty frames, about 1 s, outlast both coins' 0.55 s timers; no extra clones were
            // made along the way.
            Frames(20);
            Assert.Equal(0, ActiveNamed("Coin(Clone)"));
            Assert.Equal(3, cache.transform.childCount);
            Assert.Equal(3, Host.Objects.FindAll(o => o.name == "Coin(Clone)").Count);

            // Asking the Factory for the prefab hands back a pooled clone still under the cache.
            GameObject again = Factory.Instantiate(coin);
            Assert.Same(cache.transform, again.transform.parent);
            // Ten frames, about 0.33 s, are under 0.55 s; twenty, about 0.67 s, are over, proving
            // the timer restarted on reuse.
            Frames(10);
            Assert.True(again.activeSelf, "a reused coin starts its countdown again");
            Frames(10);
            Assert.False(again.activeSelf);
        }

        [Fact]
        public void Dispenser_DispensingChildrenFromAPool_LeavesTheCoinsWithTheirCache()
        {
            ObjectCache cache = null;
            GameObject spout = null;
            Host.Build(() =>
            {
                GameObject coin;
                cache = Pool(out coin, 3);
                Dispenser dispenser = Kit.Add<Dispenser>("Spout");
                dispenser.item = coin;
                dispenser.minDispensed = dispenser.maxDispensed = 2;
                dispenser.delayTime = 0.25f;
                dispenser.dispenseOnStart = true;
                dispenser.destroyOnCompletion = true;
                dispenser.dispenseChildren = true;
                spout = dispenser.gameObject;
            });
            Frames(10);
            Assert.True(spout == null, "the dispenser is done");
            Assert.Equal(2, ActiveNamed("Coin(Clone)"));
            // Even with dispenseChildren, the coins stay children of their cache.
            Assert.Equal(3, cache.transform.childCount);
            Frames(20);
            Assert.Equal(0, ActiveNamed("Coin(Clone)"));
        }

        [Fact]
        public void ObjectConveyor_WithNoCenterSet_BringsEachObjectWhereTheFirstStarted()
        {
            ObjectConveyor conveyor = null;
            Host.Build(() =>
            {
                conveyor = Kit.Add<ObjectConveyor>("Pages");
                conveyor.selectionObjects = new GameObject[3];
                for (int i = 0; i < 3; i++) conveyor.selectionObjects[i] = Kit.Obj("Page" + i, conveyor.gameObject, new Vector3(0, 5, 0));
                conveyor.curSelected = -1; // nothing placed until SetSelected, as the mode menu does it
                conveyor.shiftTime = 0.2f;
                conveyor.baseOnTransform = true;
                conveyor.backPosition = Kit.Obj("Back", conveyor.gameObject, new Vector3(-10, 5, 0)).transform;
                conveyor.forwardPosition = Kit.Obj("Forward", conveyor.gameObject, new Vector3(10, 5, 0)).transform;
            });
            Host.Frame();
            // Places the first page; every later selection is brought to where that page started,
            // since no center was set.
            conveyor.SetSelected(0);
            for (int i = 1; i <= 2; i++)
            {
                conveyor.ShiftSelection(1);
                // Half a second outlasts the 0.2 s shift, so the newly selected page has arrived.
                Host.Run(0.5f);
                Assert.Equal(i, conveyor.CurSelected);
                Near(new Vector3(0, 5, 0), conveyor.GetSelected().transform.position);
            }
            conveyor.enabled = false; // as gameplay's pause does
            conveyor.enabled = true;
            // Disabling and re-enabling must not move the selected page.
            Near(new Vector3(0, 5, 0), conveyor.GetSelected().transform.position);
        }

        [Fact]
        public void ObjectCache_AllInUse_HandsOutTheOldestAgain()
        {
            ObjectCache cache = null;
            GameObject coin = null;
            // A pool of only two clones.
            Host.Build(() => { cache = Pool(out coin, 2); });
            GameObject a = Factory.Instantiate(coin);
            GameObject b = Factory.Instantiate(coin);
            // Factory.Destroy returns the clone to the pool instead of destroying it, so the next
            // request gets the same object back.
            Factory.Destroy(a);
            Assert.Same(a, Factory.Instantiate(coin));
            // All in use: b, handed out before a came back, is the oldest.
            GameObject c = Factory.Instantiate(coin);
            Assert.NotSame(a, b);
            Assert.Same(b, c);
            // Still exactly two clones, both handed out.
            Assert.Equal(2, ActiveNamed("Coin(Clone)"));
            Assert.Equal(2, Host.Objects.FindAll(o => o.name == "Coin(Clone)").Count);
        }

        [Fact]
        public void Dispenser_WithNoCount_DispensesWhileEnabled()
        {
            Dispenser purse = null;
            Host.Build(() =>
            {
                // as a rich guy's purse: always dispensing, switched by enabled
                GameObject coin = Kit.Prefab("Coin");
                purse = Kit.Add<Dispenser>("Purse", Kit.Obj("RichGuy"));
                purse.item = coin;
                purse.delayTime = 0.25f;
                purse.dispensing = true;
            });
            // One second at a 0.25 s delay drops 4 or 5 coins, depending on whether one drops at
            // once; with no pool each is a new clone.
            Host.Run(1f);
            int dropped = Host.Objects.FindAll(o => o.name == "Coin(Clone)").Count;
            Assert.InRange(dropped, 4, 5);
            Assert.True(purse.dispensing);

            // Disabling stops the drops but leaves the dispensing flag set, so re-enabling resumes
            // them.
            purse.enabled = false;
            Host.Run(1f);
            Assert.Equal(dropped, Host.Objects.FindAll(o => o.name == "Coin(Clone)").Count);
            purse.enabled = true;
            Host.Run(0.5f);
            Assert.True(Host.Objects.FindAll(o => o.name == "Coin(Clone)").Count > dropped);
        }
    }
}
