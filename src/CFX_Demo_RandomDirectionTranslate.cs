/*
 * Moves the object each frame, in its own space, along a direction fixed at start, with an
 * optional extra gravity step.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
    public bool gravity = false;
    public float speed = 30.0f;
    private Vector3 dir;
    public Vector3 baseDir = Vector3.zero;
    public Vector3 axis = Vector3.forward;

	void Start () {
        dir = new Vector3(Random.Range(0f,360f), Random.Range(0f,360f), Random.Range(0f,360f)).normalized;
        // Scale multiplies per component, so the default forward axis keeps only the z part before
        // baseDir is added.
        dir.Scale(axis);
        dir += baseDir;
	}
	
	void Update () {
        transform.Translate(dir * speed * Time.deltaTime);
        if (gravity) transform.Translate(Physics.gravity * Time.deltaTime);
	}
}
