/*
 * Plays a timed end-credits sequence that pages through enemy and boss portraits with their names,
 * then staff credits, and finally a closing message. OnEvent counts ticks in `time` and OnRender
 * picks the page from that count. Each page stays up for 150 ticks. Pressing OkayAndJump at any
 * point moves on to GameEndScene, and that is the scene's only exit.
 */
using GirlsEden.Input;
using GirlsEden.Resource;
using GirlsEden.State;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.Mathematics.Interop;

namespace GirlsEden.GUI
{
    sealed class EndingIntroductionScene : Scene
    {
        //----------------------------------------------------------
        int time;
        //----------------------------------------------------------
        // メソッド
        //----------------------------------------------------------
        internal override void OnEvent(KeyboardEvent e)
        {
            // `time` counts OnEvent calls, not OnRender calls, so page timing follows the event
            // rate.
            time++;
            if (e.GetUseKeyState(UseKeyButton.OkayAndJump) == UseKeyState.StartPress)
            {
                // Once the last page is reached the scene waits here indefinitely, so this key
                // press is the only way out.
                Display.Scene = new GameEndScene();
            }
        }
        internal override void OnRender(DisplayRenderer dr)
        {
            // Each band is 150 ticks wide. For example, time 700 satisfies 600 <= 700 < 750 and
            // shows EnemyPage4.
            if (time < 150)
            {
                EnemyPage0(dr);
            }
            else if (time < 300)
            {
                EnemyPage1(dr);
            }

            else if (time < 450)
            {
                EnemyPage2(dr);
            }

            else if (time < 600)
            {
                EnemyPage3(dr);
            }

            else if (time < 750)
            {
                EnemyPage4(dr);
            }
            else if (time < 900)
            {
                EnemyPage5(dr);
            }

            else if (time < 1050)
            {
                BossPage0(dr);
            }

            else if (time < 1200)
            {
                BossPage1(dr);
            }

            else if (time < 1350)
            {
                BossPage2(dr);
            }

            else if (time < 1500)
            {
                EndRoll0(dr);
            }
            else if (time >= 1500)
            {
                // Clamping holds time at 1500 so the closing message stays up and the counter
                // stops growing. When this branch is reached its condition is always true.
                time = 1500;
                EndRoll1(dr);
            }
        }

        private void EndRoll1(DisplayRenderer dr)
        {
            // Closing message, shown from tick 1500 onward until the key press.
            dr.DrawString("Thanks You!", 170, 200, new RawColor4(0, 1, 0, 1), 15);
        }

        private void EndRoll0(DisplayRenderer dr)
        {
            // Staff credit lines at x 100, spaced 50 px apart, with a 70 px gap before the music
            // credit.
            dr.DrawString("制作　ほしのこ", 100, 100, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawString("グラフィック　ほしのこ", 100, 150, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawString("ストーリー　ほしのこ", 100, 200, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawString("プログラム　ほしのこ", 100, 250, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawString("BGM　魔王魂　様", 100, 320, new RawColor4(0, 1, 0, 1), 15);
        }

        private void BossPage2(DisplayRenderer dr)
        {
            // Two boss portraits stacked vertically. Each name is drawn 30 px (first) or 90 px
            // (second) below its image's y.
            dr.DrawString("・ボスキャラクター", 170, 15, new RawColor4(0, 1, 0, 1), 15);
            // Each bitmap is paired by hand with an EnemyList value whose Name comes from
            // EnemyListData.Ary. Reordering either side breaks the match.
            dr.DrawImage(BitmapResource.Enemy26, Direction.Right, 60, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.LastBoss0].Name, 40, 130, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy27, Direction.Right, 60, 200);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.LastBoss1].Name, 40, 290, new RawColor4(0, 1, 0, 1), 15);
        }

        private void BossPage1(DisplayRenderer dr)
        {
            // Three boss portraits at y 100, 200 and 300. The names sit 50 px below the first two
            // and 70 px below the third.
            dr.DrawString("・ボスキャラクター", 170, 15, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy23, Direction.Right, 60, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.BurningDevil].Name, 40, 150, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy24, Direction.Right, 60, 200);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.RampageDevil].Name, 40, 250, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy25, Direction.Right, 60, 300);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.GigantDevil].Name, 40, 370, new RawColor4(0, 1, 0, 1), 15);
        }

        private void BossPage0(DisplayRenderer dr)
        {
            // Two boss portraits at y 100 and 200, each with its name 50 px below.
            dr.DrawString("・ボスキャラクター", 170, 15, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy21, Direction.Right, 60, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.BeastDevil].Name, 40, 150, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy22, Direction.Right, 60, 200);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.ShadowDevil].Name, 40, 250, new RawColor4(0, 1, 0, 1), 15);
        }

        private void EnemyPage5(DisplayRenderer dr)
        {
            // Three enemies placed in a grid, leaving the bottom-right slot empty.
            dr.DrawString("・敵キャラクター", 170, 15, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy18, Direction.Right, 60, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.Vomiter].Name, 40, 130, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy19, Direction.Right, 270, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.GhostKnight].Name, 250, 130, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy20, Direction.Right, 60, 250);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.Succubus].Name, 40, 280, new RawColor4(0, 1, 0, 1), 15);
        }

        private void EnemyPage4(DisplayRenderer dr)
        {
            // Four-enemy grid: images at x 60/270 and y 100/250, with each name 20 px left of its
            // image and 30 px below.
            dr.DrawString("・敵キャラクター", 170, 15, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy14, Direction.Right, 60, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.SwordWoman].Name, 40, 130, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy15, Direction.Right, 270, 100);
            // The EnemyList entry is named `While`; its displayed text comes from EnemyListData.
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.While].Name, 250, 130, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy16, Direction.Right, 60, 250);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.Satellite].Name, 40, 280, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy17, Direction.Right, 270, 250);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.ShieldGunner].Name, 250, 280, new RawColor4(0, 1, 0, 1), 15);
        }

        private void EnemyPage3(DisplayRenderer dr)
        {
            dr.DrawString("・敵キャラクター", 170, 15, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy10, Direction.Right, 60, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.CrazyCloud].Name, 40, 130, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy11, Direction.Right, 270, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.LaserCannon].Name, 250, 130, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy12, Direction.Right, 60, 250);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.Cockroach].Name, 40, 280, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy13, Direction.Right, 270, 250);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.HoppingGirl].Name, 250, 280, new RawColor4(0, 1, 0, 1), 15);
        }

        private void EnemyPage2(DisplayRenderer dr)
        {
            dr.DrawString("・敵キャラクター", 170, 15, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy6, Direction.Right, 60, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.NeedleRat].Name, 40, 130, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy7, Direction.Right, 270, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.Needle].Name, 250, 130, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy8, Direction.Right, 60, 250);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.GuillotineBlade].Name, 40, 280, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy9, Direction.Right, 270, 250);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.Ghost].Name, 250, 280, new RawColor4(0, 1, 0, 1), 15);
        }

        private void EnemyPage1(DisplayRenderer dr)
        {
            dr.DrawString("・敵キャラクター", 170, 15, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy4, Direction.Right, 60, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.Maid].Name, 40, 130, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy5, Direction.Right, 270, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.FishGirl].Name, 250, 130, new RawColor4(0, 1, 0, 1), 15);
            // The mimic entries reuse the item and door bitmaps instead of dedicated enemy images.
            dr.DrawImage(BitmapResource.Item0, Direction.Right, 60, 250);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.MimicItem].Name, 40, 280, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Door, Direction.Right, 270, 250);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.MimicDoor].Name, 250, 280, new RawColor4(0, 1, 0, 1), 15);
        }

        private void EnemyPage0(DisplayRenderer dr)
        {
            dr.DrawString("・敵キャラクター", 170, 15, new RawColor4(0, 1, 0, 1), 15);
            // First page of the same 2×2 layout used by the other enemy pages.
            dr.DrawImage(BitmapResource.Enemy0, Direction.Right, 60, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.JumpBall].Name, 40, 130, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy1, Direction.Right, 270, 100);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.Goblin].Name, 250, 130, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy2, Direction.Right, 60, 250);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.Orc].Name, 40, 280, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.Enemy3, Direction.Right, 270, 250);
            dr.DrawString(EnemyListData.Ary[(int)EnemyList.Hobbit].Name, 250, 280, new RawColor4(0, 1, 0, 1), 15);
        }
    }
}
