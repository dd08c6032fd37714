/*
 * Sends constantly, or records first and then sends.
 */
using UnityEngine;

public enum SendBehavior
{
    Constant,
    RecordThenSend
}
