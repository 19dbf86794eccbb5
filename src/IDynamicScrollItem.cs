/*
 * Internal contract for a scroll item placed by an integer position.
 */
using UnityEngine;

internal interface IDynamicScrollItem
{
    void SetPosition(int pos);
}
