/*
 * Runs one stage of play. Each event call advances the field held by ActionPart and watches for a
 * stage clear or the player's death, then after a countdown switches to the clear or game over
 * scene. Each render call draws the HUD and then the map, clipped to its area. endFlag and endWait
 * carry the end state between calls, and the map size properties forward ActionPart's values.
 */
using System;
using SharpDX.Mathematics.Interop;
using SharpDX.Direct2D1;
using GirlsEden.Input;
using GirlsEden.Resource;
using GirlsEden.State;

namespace GirlsEden.GUI
{
    sealed class ActionScene : Scene
    {
        /// <summary>
        /// The phase of the scene; it leaves Not once when play ends and is never set back.
        /// </summary>
        enum StageEndFlag
        {
            Not, StageClear, PlayerDead,
        }


        StageEndFlag endFlag;
        /// <summary>
        /// Calls left before the scene changes after play ends; each OnEvent call lowers it by one.
        /// </summary>
        int endWait;


        internal static int MapWidth
        {
            get { return ActionPart.MapWidth; }
        }

        internal static int MapHeight
        {
            get { return ActionPart.MapHeight; }
        }

        internal static int MapMassWidth
        {
            get { return ActionPart.MapMassWidth; }
        }

        internal static int MapMassHeight
        {
            get { return ActionPart.MapMassHeight; }
        }

        internal static int MapMassXCount
        {
            get { return ActionPart.MapMassXCount; }
        }

        internal static int MapMassYCount
        {
            get { return ActionPart.MapMassYCount; }
        }


        internal override void OnEvent(KeyboardEvent e)
        {
            // Picks the work for this call: during play or the clear countdown the field keeps
            // updating, while after death it stays frozen.
            switch (endFlag)
            {
                case StageEndFlag.Not:
                    UpdataStagePlaying(e);
                    break;
                case StageEndFlag.StageClear:
                    UpdataStageClear(e);
                    break;
                case StageEndFlag.PlayerDead:
                    UpdataPlayerDead();
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        void UpdataStagePlaying(KeyboardEvent e)
        {
            ActionPart.Instance.Updata(e);

            // Clear is tested before death, so if both happen in the same call the stage counts as
            // cleared.
            if (StageClearCheck())
            {
                endFlag = StageEndFlag.StageClear;
                // A clear waits 100 calls before its scene, twice the 50 used after death.
                endWait = 100;
                return;
            }
            if (PlayerState.Instance.Life == 0)
            {
                endFlag = StageEndFlag.PlayerDead;
                endWait = 50;
                return;
            }

            //ESCユーザーが一時停止を行う時。
            if (e.GetUseKeyState(UseKeyButton.Pause) == UseKeyState.StartPress)
            {
                // This is reached only when play did not end in this call, so a pause can't
                // override a clear or a death.
                Display.Scene = new PauseMenuScene();
            }
        }

        void UpdataStageClear(KeyboardEvent e)
        {
            ActionPart.Instance.Updata(e);

            endWait--;
            // Starting from 100, the 100th call after the clear brings this to 0 and switches
            // scenes.
            if (endWait == 0)
            {
                Display.Scene = new StageClearScene();
            }
        }

        void UpdataPlayerDead()
        {
            // The field is not updated here, so it stays still for the 50 calls before game over.
            endWait--;
            if (endWait == 0)
            {
                Display.Scene = new GameOverScene();
            }
        }


        /// <summary>
        /// Returns true only when StageMode.IsNotClear() is false, the player is on the stage's
        /// boss floor and the first entry of EnemyState.List is dead; that entry is treated as the
        /// boss.
        /// </summary>
        bool StageClearCheck()
        {
            var stage = StageListData.Ary[(int)PlayData.Instance.SelectStage];
            if (PlayData.Instance.StageMode.IsNotClear())
            {
                return false;
            }
            if (PlayerState.Instance.NowFloor != stage.BossArea)
            {
                return false;
            }
            if (!EnemyState.List[0].IsDead)
            {
                return false;
            }
            return true;
        }


        internal override void OnRender(DisplayRenderer dr)
        {
            RenderTime(dr);
            RenderFloor(dr);
            RenderScore(dr);
            RenderPlayerSwordIcon(dr);
            RenderPlayerShotCount(dr);
            RenderPlayerLife(dr);
            RenderBossEnemyLife(dr);
            RenderMap(dr);
        }

        void RenderTime(DisplayRenderer dr)
        {
            var time = PlayerState.Instance.TimeLimit;
            RawColor4 timeColor = new RawColor4(0, 1, 0, 1);
            // The colour depends on the time left: above 5 is green, above 2 up to 5 is yellow,
            // and 2 or less is red; for example 6 is green, 5 yellow and 2 red.
            if (time <= 2)
            {
                timeColor = new RawColor4(1, 0, 0, 1);
            }
            else if (time <= 5)
            {
                timeColor = new RawColor4(1, 1, 0, 1);
            }
            dr.DrawImage(GirlsEden.Resource.BitmapResource.Item2, Direction.Right, 350, 25, 0, 0);
            dr.DrawString(time.ToString(), 375, 10, timeColor, 40);
        }

        void RenderScore(DisplayRenderer dr)
        {
            var pd = PlayerState.Instance.PlayData;
            dr.DrawString(pd.ScoreText, 145, 10, new RawColor4(0, 1, 0, 1), 15);
        }

        void RenderFloor(DisplayRenderer dr)
        {
            var ps = PlayerState.Instance;
            dr.DrawString(ps.NowFloorText, 25, 10, new RawColor4(0, 1, 0, 1), 15);
        }

        void RenderPlayerSwordIcon(DisplayRenderer dr)
        {
            var weapon = PlayerState.Instance.EquipWeapon;
            var icon = PlayerWeaponListData.Ary[(int)weapon].GetChecker.Icon;
            dr.DrawImage(icon, Direction.Right, 25, 40, 0, 0);
        }

        void RenderPlayerShotCount(DisplayRenderer dr)
        {
            var count = PlayerState.Instance.ShotCount;
            dr.DrawImage(GirlsEden.Resource.BitmapResource.Item1, Direction.Right, 70, 40, 0, 0);
            dr.DrawString(count.ToString(), 100, 40, new RawColor4(0, 1, 0, 1), 15);
        }

        void RenderPlayerLife(DisplayRenderer dr)
        {
            var life = PlayerState.Instance.Life;
            // Draws MaxLife icons 13 px apart, starting at x 145; the first Life icons use frame 0
            // and the rest frame 1. For example, Life 2 fills icons 0 and 1, and the third icon
            // sits at x 171.
            for (int i = 0; i < PlayerState.MaxLife; i++)
            {
                var frame = (i < life) ? 0 : 1;
                dr.DrawImage(GirlsEden.Resource.BitmapResource.PlayerLife, Direction.Right, 145 + i * 13, 40, frame, 0);
            }
        }

        void RenderBossEnemyLife(DisplayRenderer dr)
        {
            // Shown only under the same stage mode and boss floor conditions that StageClearCheck
            // uses.
            if (PlayData.Instance.StageMode.IsNotClear())
            {
                return;
            }
            var stage = StageListData.Ary[(int)PlayData.Instance.SelectStage];
            if (PlayerState.Instance.NowFloor != stage.BossArea)
            {
                return;
            }
            // Draws one icon per remaining boss life point, 13 px apart from x 25 along y 422; a
            // life of zero draws none.
            for (int i = 0; i < EnemyState.List[0].NowLife; i++)
            {
                dr.DrawImage(GirlsEden.Resource.BitmapResource.EnemyLife, Direction.Right, 25 + i * 13, 422, 0, 0);
            }
        }

        void RenderMap(DisplayRenderer dr)
        {
            var mapBasePosX = 25;
            var mapBasePosY = 73;//マップの表示は左上にあるは、上から73ピクセルに置いてある。
            // Moves the drawing origin to the map's top-left corner so tiles and objects draw in
            // map coordinates.
            dr.RenderOffset = new RawVector2(mapBasePosX, mapBasePosY);

            // Clips drawing to the map area, so anything drawn outside it is cut off; this push
            // must be matched by the pop below.
            dr.RenderTarget.PushAxisAlignedClip(new RawRectangleF(mapBasePosX, mapBasePosY,
                mapBasePosX + MapWidth, mapBasePosY + MapHeight), AntialiasMode.Aliased);
            // Tiles are drawn first so that objects appear on top of them.
            RenderMapTiles(dr);
            RenderMapObjects(dr);
            dr.RenderTarget.PopAxisAlignedClip();
        }

        void RenderMapTiles(DisplayRenderer dr)
        {
            for (int x = 0; x < MapMassXCount; x++)
            {
                for (int y = 0; y < MapMassYCount; y++)
                {
                    // Tile [x, y] is drawn at (x * MapMassWidth, y * MapMassHeight) relative to
                    // the origin set in RenderMap.
                    ActionPart.Instance.MapTiles[x, y].Render(dr, x * MapMassWidth, y * MapMassHeight);
                }
            }
        }

        void RenderMapObjects(DisplayRenderer dr)
        {
            ActionPart.Instance.Render(dr);
        }
    }
}
