/*
 * Bit-flag axes a control may move along, where Both equals Horizontal | Vertical (1 | 2 = 3).
 */
using System;

namespace CnControls
{
    [Flags]
    public enum ControlMovementDirection
    {
        Horizontal = 1,
        Vertical = 2,
        Both = Horizontal | Vertical
    }
}
