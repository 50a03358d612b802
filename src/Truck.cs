/*
 * Drives the truck by setting the motor speed of every WheelJoint2D under it: truckSpeed while
 * moving and zero when stopped.
 */
using UnityEngine;

public class Truck : Singleton<Truck>
{
    public WheelJoint2D[] wheels;
    public float truckSpeed = 200f;

    // Use this for initialization
    void Start()
    {
        // Replaces anything assigned to wheels in the inspector with the joints found on this
        // object and its children.
        wheels = GetComponentsInChildren<WheelJoint2D>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void TruckMove(bool isMove, DurectionTruck dir)
    {
        if (wheels != null)
        {
            foreach (var wheel in wheels)
            {
                JointMotor2D motor = wheel.motor;
                if (isMove)
                {
                    motor.motorSpeed = truckSpeed;

                    if (dir == DurectionTruck.right)
                    {
                        // With truckSpeed 200, right sets -200 and any other direction sets 200.
                        motor.motorSpeed *= -1;
                    }
                }
                else
                {
                    motor.motorSpeed = 0;
                }

                // JointMotor2D is a struct, so the changed copy must be assigned back to the joint
                // to take effect.
                wheel.motor = motor;
            }
        }
    }
}
