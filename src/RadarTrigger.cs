/*
 * A sensor below a SportCar that reports whether the lanes ahead and beside the car are free. The
 * trigger callbacks keep a list of vehicles inside the volume, and the player if present. Every
 * 0.05 seconds, RaderScan writes the result for this sensor's direction into the car's frontPass,
 * leftPass or rightPass flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class RadarTrigger : MonoBehaviour
{
    public  Direction               dir;
    public  PlayerControl           player;
    private SportCar                car;
    public  List<Vehicle> obstacles = new List<Vehicle>();
    private const float             Rate = 0.05f;

    private void Start()
    {
        car = transform.parent.parent.GetComponent<SportCar>();
        InvokeRepeating("RaderScan", 0, Rate);
    }

    private void OnTriggerEnter(Collider other)
    {
        var tag = other.tag;
        if (tag == "Vehicle")
        {
            // Each collider entry adds the vehicle once, so a vehicle with two tagged colliders is
            // listed twice and clears only after both exit.
            obstacles.Add(other.gameObject.GetComponent<Vehicle>());
        }
        else if (tag == "Player")
        {
            player = other.gameObject.GetComponent<PlayerControl>();
        }
    }
    private void OnTriggerExit(Collider other)
    {
        var tag = other.tag;
        if (tag == "Vehicle")
        {
            obstacles.Remove(other.gameObject.GetComponent<Vehicle>());
        }
        else if (tag == "Player")
        {
            player = null;
        }
    }
    private void RaderScan()
    {
        // While the car has a secondary action, scanning pauses and the flags keep their last
        // values. Only the front sensor calls RaderSense.
        if (car.ViceAction == Action.Null)
        {
            if (dir == Direction.Front)
            {
                car.frontPass = Scan(car.Way);
                car.RaderSense();
            }
            else if (dir == Direction.Left)
            {
                car.leftPass = Scan(car.Way - 1);
            }
            else if (dir == Direction.Right)
            {
                car.rightPass = Scan(car.Way + 1);
            }
        }
    }

    private bool Scan(int way)
    {
        var pass = true;
        var Count = obstacles.Count;
        for (var i = 0; i < Count; i++)
        {
            var obs = obstacles[i];
            if (obs.Way == way)
            {
                pass = false;
                break;
            }
        }
        // A player inside the volume blocks every lane, whatever its way.
        if (pass)
            pass = (player == null);
        return pass;
    }

    public enum Direction { Left, Right, Front }
}
