using System.Text;
using UnityEngine;

namespace ArcheryHost
{
    // PlayingScene's objects: the view Prefabs/Scenes/PlayingScene (put in by Scenes.Load), plus what a view can't set.
    public static class PlayingScene
    {
        static float viewFov; // the main camera's field of view as the scene sets it (no zoom)

        public static void Build()
        {
            viewFov = Camera.main.fieldOfView;
            // The sway curves of the main camera (a view has no curve values): one slow loop per Period.
            var cc = (ak_CameraController)Object.FindObjectOfType(typeof(ak_CameraController));
            cc.CurveX = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f), new Keyframe(0.75f, -1f), new Keyframe(1f, 0f));
            cc.CurveY = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, -1f), new Keyframe(1f, 1f));
            // The sidestep's camera height (times its rest height): it dips on the way and is back up at the point.
            var side = (ak_SidestepMovement)Object.FindObjectOfType(typeof(ak_SidestepMovement));
            side.CameraCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0.7f), new Keyframe(1f, 1f));
        }

        // In a stage: the wave, the player's health and arrow, the defend skill at work, grenades in flight, the boss bar, close-up
        // and breathing effect, each enemy (with its health) and item in view, and what the crosshair points at.
        public static string Describe()
        {
            var m = (ak_InGameManager)Object.FindObjectOfType(typeof(ak_InGameManager));
            if (m == null || m.WaveManager == null) return "";
            var sb = new StringBuilder();
            var hp = m.player.GetComponent<ak_Player>().playerHealth;
            Camera cam = m.GetMainCamera();
            sb.AppendFormat("stage {0} wave {1}/{2} {3} hp {4}/{5} arrow {6}{7}\n", m.CurrentStageId, m.WaveManager.CurrentWaveIndex() + 1,
                m.WaveManager.Waves.Length, m.playingState, hp.currentHealth, hp.StartingHealth, m.CurrentArrowType,
                cam.fieldOfView < viewFov - 0.5f ? string.Format(" zoom {0:0.0}x", viewFov / cam.fieldOfView) : "");
            // The defend skill at work, and how far it took the player from the wave's spot.
            var move = m.player.GetComponent<ak_PlayerMoveController>();
            string doing = m.player.GetComponent<ak_Player>().IsDefending() ? "crouch" : move.Dodging ? "sidestep" : move.IsMoving() ? "move" : null;
            if (doing != null) sb.Append("you " + doing + "\n");
            Vector3 off = m.WaveManager.CurrentWaveIndex() < 0 ? Vector3.zero : m.player.transform.position - m.WaveManager.GetCurrentWave().ActionPosition.position;
            off.y = 0f;
            if (off.magnitude > 0.5f && !move.IsMoving())
                sb.AppendFormat("you are {0:0.0} m {1} of the wave's spot\n", off.magnitude, Vector3.Dot(off, cam.transform.right) > 0 ? "right" : "left");
            foreach (ak_Grenade g in Object.FindObjectsOfType(typeof(ak_Grenade)))
                sb.AppendFormat("grenade in flight {0:0.0} m from you\n", Vector3.Distance(g.transform.position, m.player.transform.position));
            GameObject bar = ak_PlayingUIManager.Instance.EliteEnemyHpBar;
            if (bar.activeInHierarchy) sb.AppendFormat("boss bar {0:0}%\n", bar.GetComponent<ak_UIHpBar>().percent * 100);
            var closeUp = (ak_CloseUpCamera)Object.FindObjectOfType(typeof(ak_CloseUpCamera));
            if (closeUp != null) sb.Append("close-up camera on the boss, main camera off\n");
            var breathing = (ak_BreathingEffect)Object.FindObjectOfType(typeof(ak_BreathingEffect));
            if (breathing != null && breathing.transform.GetChild(0).gameObject.activeInHierarchy)
                sb.AppendFormat("breathing effect on, time scale {0:0.0}\n", Time.timeScale);
            GameObject turn = ak_PlayingUIManager.Instance.TurnButton;
            if (turn != null && turn.activeInHierarchy)
                sb.Append("turn button " + (turn.GetComponent<UISprite>().color == Color.red ? "red: enemies behind" : "white") + "\n");
            foreach (ak_Enemy e in m.enemies)
                if (e != null && e.gameObject.activeInHierarchy && !e.IsDead() && e.IsInView())
                {
                    // Where its head (a vehicle's aim point) is from the crosshair.
                    sb.AppendFormat("{0} {1} hp {2}/{3} {4}{5}\n", e is ak_Vehicle ? "vehicle" : e.SpawnItemConfig.entity_type == "Friend" ? "friend" : "enemy",
                        e.SpawnItemConfig.id, e.health.currentHealth, e.health.StartingHealth, Where(cam, (e.HeadTrans != null ? e.HeadTrans : e.AimPoint).position, "head "), Marks(e));
                }
            foreach (yX.Items.ak_Item item in Object.FindObjectsOfType(typeof(yX.Items.ak_Item)))
            {
                Vector3 p = item.transform.TransformPoint(item.GetComponent<BoxCollider>().center), v = cam.WorldToViewportPoint(p);
                if (v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1)
                    sb.AppendFormat("item {0} {1}\n", item.Config.id, Where(cam, p, ""));
            }
            RaycastHit hit;
            string aim = "nothing";
            if (Physics.Raycast(cam.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2)), out hit, Mathf.Infinity))
            {
                ak_BaseGameEntity en = ak_BaseGameEntity.GetRealEntity(hit.collider.gameObject);
                var enemy = en as ak_Enemy;
                aim = enemy != null ? "enemy " + enemy.SpawnItemConfig.id + (enemy.IsHeadShoot(hit.collider) ? " head" : " body") + (enemy.IsDead() ? " (dead)" : "")
                    : en is ak_EnemyWeaponShield ? "shield" : hit.collider.name;
                aim += string.Format(" {0:0.0} m", hit.distance);
            }
            sb.Append("crosshair: " + aim + "\n");
            return sb.ToString();
        }

        // How far a point is and where from the crosshair: degrees right and up (a drag of dx turns 1.6*dx right, dy looks dy up).
        static string Where(Camera cam, Vector3 point, string what)
        {
            Vector3 h = cam.transform.InverseTransformPoint(point);
            return string.Format("{0:0.0} m, {1}{2:0.0} deg right {3:0.0} deg up", h.magnitude, what, Mathf.Atan2(h.x, h.z) * Mathf.Rad2Deg,
                Mathf.Atan2(h.y, new Vector2(h.x, h.z).magnitude) * Mathf.Rad2Deg);
        }

        // The markers over an enemy: elite or boss, VIP, sight cone, and the warning that an ally sees it.
        static string Marks(ak_Enemy e)
        {
            string marks = e.EnemyType != EnemyType.Normal ? ", " + e.EnemyType.ToString().ToLower() : "";
            marks += e.GetComponentInChildren<ak_VipIndicator>() != null ? ", vip" : "";
            if (e.SightIndicator != null && e.SightIndicator.gameObject.activeInHierarchy) marks += ", sight cone";
            if (e.WarnIndicator != null && e.WarnIndicator.Find("warnTex1").gameObject.activeInHierarchy) marks += ", seen by an ally";
            // The archer between hops: aiming and shooting at the player (its bow not ready again yet), or running to a point.
            var archer = e.GetComponent<ak_ArcherController>();
            if (archer != null && archer.weapon != null && !archer.weapon.IsReady) marks += ", shooting";
            else if (archer != null && archer.nav.remainingDistance > archer.nav.stoppingDistance) marks += ", running";
            return marks;
        }
    }
}
