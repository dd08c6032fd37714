/*
 * Base component that caches its transform and game object after first access and wraps scene
 * searches and name-based invoke and coroutine calls. The invoke and coroutine helpers take
 * delegates but pass only the method's name to Unity, so the target must be a named method on this
 * same component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



public abstract class ScriptBase : MonoBehaviour {
    private AudioSource _audio;
    private Transform _transform;
    private GameObject _gameObject;


    public new Transform transform {
        get {
            // Unity's overloaded null check also treats a destroyed object as null, so a stale
            // cache is fetched again from the base property.
            if (_transform != null) {
                return _transform;
            }

            return _transform = base.transform;
        }
    }

    public new GameObject gameObject {
        get {
            if (_gameObject != null) {
                return _gameObject;
            }

            return _gameObject = base.gameObject;
        }
    }

    public static IEnumerable<T> FindAllObjects<T>() where T : UnityEngine.Object {
        using (new Timer("FindObjects<T>()")) {
            var objects = FindObjectsOfType(typeof(T)).Cast<T>();
            return objects;
        }
    }

    /// <summary>
    /// Single throws when the scene holds no object of T or more than one; either case is logged
    /// and rethrown as a plain Exception.
    /// </summary>
    public static T FindSingleInstance2<T>() where T : UnityEngine.Object {
        using (new Timer("FindSingleInstance<T>()")) {
            try {
                return ScriptBase.FindAllObjects<T>().Single();
            } catch {
                Log.Error(string.Format("Can not find object of type '{0}' on the scene.", typeof(T).Name));
                throw new Exception();
            }
        }
    }

    public void StartRepeatingInvoke(Action action, float time, float repeatRate) {
        base.InvokeRepeating(action.Method.Name, time, repeatRate);
    }

    public void CancelRepeatingInvoke(Action action) {
        base.CancelInvoke(action.Method.Name);
    }

    public bool IsScheduled(Action action) {
        return base.IsInvoking(action.Method.Name);
    }

    public void StopRoutine(Func<System.Collections.IEnumerator> routine) {
        base.StopCoroutine(routine.Method.Name);
    }

    public void StopRoutine(Func<object, System.Collections.IEnumerator> routine) {
        base.StopCoroutine(routine.Method.Name);
    }
}
