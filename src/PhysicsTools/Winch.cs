/*
 * Drives a rope's length each physics step from the torque balance on a drum. Rope tension times
 * radius minus heaveTorque, divided by inertia, gives angular acceleration; the brake opposes the
 * resulting speed, and the surface speed times the timestep is fed to rope.changeLength. The
 * result is limited by maxRPM and by the rope-length bounds.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PhysicsTools {
	public class Winch : MonoBehaviour {
		public float brakeForce;
		public float heaveTorque;
		public float tensionTorque;
		public float radius;
		public float length; // Length of the cylinder
		public float inertia; // Inertia of the cylinder
		public float maxRopeLength;
		public float minRopeLength;

		public float rpm;
		public float maxRPM;

		float omega;
		public Rope rope;

		public Winch() {
			radius = 1;
			length = 1;
			maxRPM = 1;
			omega = 0;
		}

		void FixedUpdate() {
			//the delta time
			float deltaT = Time.fixedDeltaTime;
			//calculate the three torques
			float tension = tensionTorqueValue();
			float totalTorque = tension - heaveTorque;
			float amega = totalTorque / inertia;
			float brakeAmega = brakeForce * radius / inertia;
			//Angular speed

			float newAngularSpeed = omega + amega * deltaT; //update the new angular speed and do a check

			// Integrate only while paying out (negative acceleration) above minRopeLength, or
			// reeling in above both the brake deceleration and below maxRopeLength; otherwise the
			// drum stops.
			if ((amega < 0 && rope.getLength() > minRopeLength) ||
				(amega > 0 && amega > brakeAmega && rope.getLength() < maxRopeLength)) {
				// The brake pulls speed toward zero but clamps at zero rather than reversing
				// direction.
				if (newAngularSpeed > 0 && newAngularSpeed - brakeAmega * deltaT < 0) {
					newAngularSpeed = 0;
				} else if (newAngularSpeed < 0 && newAngularSpeed + brakeAmega * deltaT > 0) {
					newAngularSpeed = 0;
				} else if (newAngularSpeed > 0) {
					newAngularSpeed -= brakeAmega * deltaT;
				} else if (newAngularSpeed < 0) {
					newAngularSpeed += brakeAmega * deltaT;
				}

				omega = newAngularSpeed; //update the final angular speed
				rope.changeLength(getLinearSpeed() * deltaT);
			} else {
				omega = 0;
			}

			// 6.28318 approximates 2π: omega 1 rad/s is about 9.55 rpm, which with maxRPM 1 clamps
			// to 1 rpm, making omega about 0.105.
			rpm = omega / 6.28318f * 60; //update real time rpm 
			if (Math.Abs(rpm) > maxRPM) {
				if (rpm < 0) {
					rpm = -maxRPM;
				} else {
					rpm = maxRPM;
				}
			}

			omega = rpm / 60 * 6.28318f;
		}


		float tensionTorqueValue() {
			// Also stored in the public field, so it shows the latest tension torque.
			tensionTorque = radius * getTension();
			return tensionTorque;
		}

		float getLinearSpeed() {
			return omega * radius;
		}

		float getTension() {
			return rope.getTension();
		}
	}
}
