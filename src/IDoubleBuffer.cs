/*
 * A buffer with a dirty flag whose contents are either flushed or discarded.
 */
using UnityEngine;

public interface IDoubleBuffer
{
    bool IsDirty { get; set; }
    void FlushBuffer();
    void DiscardBuffer();
}
