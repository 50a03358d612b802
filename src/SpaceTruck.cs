/*
 * Drives a 2D rigidbody from control events published through EventManager: start, update and stop
 * events from SpaceControll reach handlers subscribed in Start and removed in OnDestroy. Each
 * update event pushes the body with the event's vector as a force and aims every engine along it,
 * turning engines on only when the vector's length exceeds 0.2. A stop event starts a coroutine
 * that eases velocity to zero over about one second and then turns the engines off, and a new
 * start event stops that coroutine so control resumes at once. TruckMove separately pushes the
 * body by one unit direction scaled by impulse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SpaceTruck : Singleton<SpaceTruck> {

    public GameObject engine;
    public GameObject engineTarget;
    public GameObject fire;

    public float impulse = 10f;

    Rigidbody2D rb;

    public SpaceEngine[] engines;

    // Use this for initialization
    void Start () {
        // The event handlers and TruckMove all use rb, so they depend on Start having run before
        // any control event arrives.
        rb = GetComponent<Rigidbody2D>();
        EventManager.Subscribe(SpaceControll.eOnSpaceControllStart, OnStartControll);
        EventManager.Subscribe(SpaceControll.eOnSpaceControllStop, OnStopControll);
        EventManager.Subscribe(SpaceControll.eOnSpaceControllUpdate, OnUpdateControll);
    }
	
	// Update is called once per frame
	void Update () {

    }
    /// <summary>
    /// Управление грузовиком
    /// </summary>
    /// <param name="dir"></param>
    public void TruckMove(DurectionTruck dir)
    {
        Debug.Log("Set impulse " + dir.ToString());
        Vector2 move = Vector2.zero;
        // Any direction not matched here leaves move at zero, so the added force is zero.
        switch (dir)
        {
            case DurectionTruck.up:
                move = Vector2.up;
                break;
            case DurectionTruck.down:
                move = Vector2.down;
                break;
            case DurectionTruck.left:
                move = Vector2.left;
                break;
            case DurectionTruck.right:
                move = Vector2.right;
                break;
        }
        // With impulse 10 and dir up, the force is (0, 10), added once per call.
        rb.AddForce(move * impulse);
    }

    void OnStartControll(object arg)
    {
        StopAllCoroutines();
    }

    IEnumerator coStopTruck()
    {
        Vector2 startVelocity = rb.velocity;
        float estimate = 0;
        // estimate grows by frame time, so the loop lasts roughly one second; after 0.5 seconds
        // the velocity is half of startVelocity.
        while (estimate<1)
        {
            rb.velocity = Vector2.Lerp(startVelocity, Vector2.zero, estimate);
            estimate += Time.deltaTime;
            // Engines are aimed against the current motion while the truck slows.
            UpdateEngineAngle(rb.velocity * -1);
            yield return 0;
        }
        // The loop exits before Lerp reaches its end value, so velocity is set to exactly zero
        // here.
        rb.velocity = Vector2.zero;

        foreach(var engine in engines)
        {
            engine.EngineEnable(false);
        }
    }

    void UpdateEngineAngle(Vector2 direction)
    {
        foreach (var engine in engines)
        {
            engine.SetDirection(direction);
        }
    }

    void OnStopControll(object arg)
    {
        StartCoroutine(coStopTruck());
    }

    void OnUpdateControll(object arg)
    {
        Vector2 move = (Vector2)arg;
        
        foreach (var engine in engines)
        {
            // Distance to zero is the vector's length: (0.1, 0.1) gives about 0.14 and turns the
            // engines off, while (0.3, 0) turns them on.
            engine.EngineEnable(Vector2.Distance(move, Vector2.zero) > 0.2f);
        }
        rb.AddForce(move);
        UpdateEngineAngle(move);
    }

    private void OnDestroy()
    {
        EventManager.Unsubscribe(SpaceControll.eOnSpaceControllStart, OnStartControll);
        EventManager.Unsubscribe(SpaceControll.eOnSpaceControllStop, OnStopControll);
        EventManager.Unsubscribe(SpaceControll.eOnSpaceControllUpdate, OnUpdateControll);
    }
}
