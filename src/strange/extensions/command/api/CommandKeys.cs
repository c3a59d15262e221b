/*
 * Holds a single key, COMMAND_POOL, whose implicit value is 0.
 */
using UnityEngine;
using strange.extensions.command.api;

namespace strange.extensions.command.api
{
    public enum CommandKeys
    {
        COMMAND_POOL,
    }
}
