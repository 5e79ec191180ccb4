/*
 * Base for one menu entry: its position, drawing split into body and cursor, and optional actions
 * run when the entry is confirmed or when the cursor lands on it.
 */
using GirlsEden.GUI;
using System;

namespace GirlsEden
{
    abstract class RenderMenu
    {
        internal float X { get; set; }

        internal float Y { get; set; }

        internal Action SelectEvent { get; set; }

        internal Action SelectTime { get; set; }

        internal abstract void RenderCursor(DisplayRenderer dr);

        internal abstract void RenderBody(DisplayRenderer dr);
    }
}
