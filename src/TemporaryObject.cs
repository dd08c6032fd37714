/*
 * Destroys its GameObject life seconds after Start, which is two seconds unless life is changed
 * first.
 */
using System;
using System.Xml.XPath;

using UnityEngine;

public class TemporaryObject : MonoBehaviour
{
    public float life;

    protected void Start()
    {
        UnityEngine.Object.Destroy(base.gameObject, life);
    }

    public TemporaryObject() {
        life = 2f;
    }
}
