/*
 * Base for enemy projectiles, all kept in one static list. Each update first drops the shot if its
 * owner is dead and the shot is flagged to go with it. It then runs the subclass's Action, checks
 * for contact with the player's weapon and body, and finally drops the shot once it lies wholly
 * outside the map. Subclasses supply the sprite, the size and the movement.
 */
using System;
using System.Collections.Generic;

namespace GirlsEden.State
{
    using Input;
    using Resource;

    /// <summary>敵が発射するショットを管理するクラス</summary>
    abstract class EnemyShot
    {
        #region プロパティ

        /// <summary>ショットの画像情報</summary>
        abstract public BitmapResource Sprite { get; }

        /// <summary>ショットの向き</summary>
        public GUI.Direction Direction { get; set; }

        /// <summary>ショットのX座標</summary>
        public float X { get; set; }

        /// <summary>ショットのY座標</summary>
        public float Y { get; set; }

        /// <summary>ショットの画像の幅</summary>
        abstract public float Width { get; }

        /// <summary>ショットの画像の高さ</summary>
        abstract public float Height { get; }

        /// <summary>弾き無効化フラグ(プレイヤーの武器で消されない)</summary>
        public bool IsInvalidRepel { get; set; }

        /// <summary>作成元の敵</summary>
        public EnemyState User { get; set; }

        /// <summary>所有者の死亡時に削除するかのフラグ</summary>
        public bool IsUserDeathTimeDelete { get; set; }

        /// <summary>このショットの四角形情報を取得</summary>
        public MapRect Rect { get { return new MapRect(X, Y, Width, Height); } }

        /// <summary>
        /// Updata and HitObjects remove the current shot from this list, so the list changes while
        /// shots are being updated.
        /// </summary>
        public static List<EnemyShot> List { get; } = new List<EnemyShot>();
        #endregion

        #region メソッド

        /// <summary>ショットの描画</summary>
        public void Render(GUI.DisplayRenderer dr) { dr.DrawImage(Sprite, Direction, X, Y); }

        /// <summary>ショットの更新</summary>
        public void Updata()
        {
            if (User != null && User.IsDead && IsUserDeathTimeDelete)
            {
                List.Remove(this);
                return;
            }
            Action();
            HitObjects();
            // A shot is removed only once it is wholly outside the map. With Width 16, an X of -17
            // is removed but -10 stays. A shot already removed by HitObjects has returned before
            // reaching here.
            if (X < -Width) { List.Remove(this); return; }
            if (X > ActionPart.MapWidth) { List.Remove(this); return; }
            if (Y < -Height) { List.Remove(this); return; }
            if (Y > ActionPart.MapHeight) { List.Remove(this); return; }
        }

        /// <summary>ショットの更新</summary>
        abstract protected void Action();

        /// <summary>
        /// プレイヤーとの接触判定
        /// プレイヤーと接触したらプレイヤーにダメージを与えます
        /// プレイヤーの武器がこのショットに当たればこのショットを削除します
        /// </summary>
        private void HitObjects()
        {
            var pState = PlayerState.Instance;
            var weapon = pState.Weapon;
            // A repel needs all four conditions: the weapon overlaps the shot, the weapon is in
            // use, the shot is not flagged against repelling, and the equipped weapon's checker
            // allows guarding against shots.
            if (weapon.Rect.HitTest(Rect) && weapon.IsUsing &&
                !IsInvalidRepel && PlayerWeaponListData.Ary[(int)pState.EquipWeapon].GetChecker.IsEnemyShotGuard)
            {
                List.Remove(this);
                // Returning here means a repelled shot never also damages the player in the same
                // update.
                return;
            }
            if (pState.Rect.HitTest(Rect)) { pState.AddDamage(); }
        }

        #endregion
    }
}
