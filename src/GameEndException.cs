/*
 * Defines an exception type that carries nothing beyond its type.
 */
using UnityEngine;

internal class GameEndException : System.SystemException {
    public GameEndException()
    {

    }
}
