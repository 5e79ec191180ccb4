/*
 * Holds a menu's entries and the cursor over them. Each Updata call moves the cursor with the Prev
 * and Next buttons, at most one step every 11 calls while a button is held, and then runs the
 * selected entry's action on a fresh confirm press.
 */
using GirlsEden.GUI;
using GirlsEden.Input;
using System.Collections.Generic;

namespace GirlsEden
{
    sealed class RenderMenuList<T> where T : RenderMenu
    {
        const int changeDelay = 11;

        int selectIndex;
        int selectWait;

        internal List<T> List { get; } = new List<T>();

        /// <summary>
        /// The index wraps around: with 3 entries, setting -1 gives 2 and setting 3 gives 0. The
        /// list must not be empty when SelectObject is read.
        /// </summary>
        internal int SelectIndex
        {
            get { return selectIndex; }
            set
            {
                var min = 0;
                var max = List.Count - 1;
                value = (value < min) ? max : value;
                value = (value > max) ? min : value;
                selectIndex = value;
            }
        }

        internal T SelectObject
        {
            get { return List[SelectIndex]; }
        }

        internal int SelectWait
        {
            get { return selectWait; }
            set
            {
                value = (value < 0) ? 0 : value;
                value = (value > changeDelay) ? changeDelay : value;
                selectWait = value;
            }
        }

        internal bool CanSelectChange
        {
            get { return SelectWait == 0; }
        }

        internal UseKeyButton Prev { get; }

        internal UseKeyButton Next { get; }

        internal RenderMenuList(UseKeyButton prev = UseKeyButton.Up, UseKeyButton next = UseKeyButton.Down)
        {
            Prev = prev;
            Next = next;
        }


        internal void Updata(KeyboardEvent e)
        {
            SelectChange(e);
            SelectEvent(e);
        }

        void SelectChange(KeyboardEvent e)
        {
            // Decrementing first means a change sets the wait to 11 and the next change comes on
            // the 11th call after it, while a first press from rest acts at once.
            SelectWait--;
            if (!CanSelectChange)
            {
                return;
            }

            // Prev is checked first, so it wins when both are held; SelectTime then runs on the
            // newly selected entry.
            if (e.GetUseKeyIsPress(Prev))
            {
                SelectIndex--;
                SelectWait = changeDelay;
                if (SelectObject.SelectTime != null)
                {
                    SelectObject.SelectTime();
                }
            }
            else if (e.GetUseKeyIsPress(Next))
            {
                SelectIndex++;
                SelectWait = changeDelay;
                if (SelectObject.SelectTime != null)
                {
                    SelectObject.SelectTime();
                }
            }
        }

        void SelectEvent(KeyboardEvent e)
        {
            // Only StartPress confirms, so holding the key does not repeat. Since SelectChange
            // runs first, a move and a confirm in the same call act on the new entry.
            if (e.GetUseKeyState(UseKeyButton.OkayAndJump) == UseKeyState.StartPress)
            {
                if (SelectObject.SelectEvent != null)
                {
                    SelectObject.SelectEvent();
                }
            }
        }


        internal void Render(DisplayRenderer dr)
        {
            for (int i = 0; i < List.Count; i++)
            {
                List[i].RenderBody(dr);
                // The cursor is drawn right after its entry's body, so the bodies of later entries
                // draw over it.
                if (i == SelectIndex)
                {
                    List[i].RenderCursor(dr);
                }
            }
        }
    }
}
