/*
 * Drill model that a caller moves through coroutines. Position sets it on the ice surface plus an
 * offset, Lower slides it down from above, Drill sinks and spins it as the mouse circles the
 * screen center, and Raise lifts it and deactivates the object. Callers read Depth and Radius
 * while drilling runs. Drill starts and pauses the audio objects made in Start and the optional
 * particle system, which stays pinned at the surface point saved by Position and Lower.
 * MakeRotation keeps the last mouse angle in previousRotation between frames.
 */
using System.Collections;
using System.Collections.Generic;
using Sellaro.Utils;
using UnityEngine;

namespace Sellaro.IceFishing
{
    public class Auger : MonoBehaviour
    {
		[HideInInspector]
		public AudioObject engineAudioObject;
		[HideInInspector]
		public AudioObject drillAudioObject;


		/// <summary>
		/// An empty name skips creating the engine audio object, which is why later code checks it
		/// before use.
		/// </summary>
		public string engineSound = "";

		public string drillSound = "IceDrill_01";


		/// <summary>
		/// Surface point where the particles are held on each Drill frame while the auger itself
		/// descends.
		/// </summary>
		private Vector3 particlesPosition = Vector3.zero;

		[SerializeField]
		private float _Radius = .3f;

		[SerializeField]
		private Vector3 _OffsetPosition;

		[Header("Lower")]
		[SerializeField]
        private float _LowerHeight;
        [SerializeField]
        private float _LowerTime;

		[Header("Drill")]
		[SerializeField]
		private float _DepthPerSecond;
        [SerializeField]
        private float _RevolutionsPerSecond;

        [Header("Rise")]
        [SerializeField]
        private float _RaiseHeight;
        [SerializeField]
        private float _RaiseTime;

        [Header("Particles")]
        [SerializeField]
        private ParticleSystem _Particles;

        private float _CurrentDepth;

		public List<MeshRenderer> modelParts = new List<MeshRenderer>();

        public float Radius
        {
            get
            {
                return _Radius;
            }
        }

        public float Depth
        {
            get
            {
                return _CurrentDepth;
            }
        }

        private void Awake()
        {
        }

        void Start()
        {
			// Both sounds start paused, so Drill only has to unpause them once real rotation
			// occurs.
			drillAudioObject = AudioController.Play(drillSound, transform);
			drillAudioObject.Pause();

			if (engineSound != string.Empty)
			{
				engineAudioObject = AudioController.Play(engineSound, transform);
				engineAudioObject.Pause();
			}

			FadeDriller(false);
		}

		#region Fade

		/// <summary>
		/// Sets material index 1 when fading and 0 otherwise; every model part needs a
		/// ChangeMaterial component.
		/// </summary>
		public void FadeDriller(bool fade)
		{
			for (int i = 0; i < modelParts.Count; i++)
			{
				if (fade)
				{
					modelParts[i].GetComponent<ChangeMaterial>().SetMaterial(1);
				}
				else
				{
					modelParts[i].GetComponent<ChangeMaterial>().SetMaterial(0);
				}
			}
		}

		#endregion

		public void SetParticles(ParticleSystem particles)
        {
            if (_Particles)
            {
                _Particles.Stop();
            }

            _Particles = particles;

            if (particles != null)
            {
                // Matching the emitter's shape radius to the auger radius spreads the particles
                // over the hole's width.
                var shape = _Particles.shape;
                shape.radius = _Radius;
            }
        }

        public void Position(Vector3 position)
        {
            position = HolesController.Instance.FindIcePosition(position);

            transform.position = _OffsetPosition + position;
			particlesPosition = transform.position;
		}

        public IEnumerator Lower()
        {
            gameObject.SetActive(true);

            _CurrentDepth = 0;

            float time = 0;
			// Starts _LowerHeight above the spot Position chose and eases down to it; with a
			// height of 1 and a time of 0.5, the auger is halfway down after 0.25 seconds.
			Vector3 origin = transform.position + Vector3.up * _LowerHeight;
            Vector3 target = transform.position;

			particlesPosition = target;

			while (time < _LowerTime)
            {       
                transform.position = Vector3.Lerp(origin,target,time/ _LowerTime);

                time += Time.deltaTime;

                yield return null;
            }
        }

		public float previousRotation;

		public float depthSpeed = .2f;

        public IEnumerator Drill(float thickness)
        {
			// i is the depth drilled so far, in the same units as thickness; each frame adds the
			// degrees of rotation times depthSpeed, so 10 degrees at 0.2 drills 2 units and moves
			// the auger down 2.
			float i = 0;
			float rotationRate;

			while (i < thickness)
            {
                _CurrentDepth = i;

				rotationRate = MakeRotation();

				if (Input.GetKey(KeyCode.Space))
				{
					// Space multiplies the mouse-driven rate; the DRILLING button below overrides
					// both with 600 degrees per second, for example 10 per frame at 60 frames per
					// second.
					rotationRate *= 10;
				}

				if (UtilitiesInput.GetButton("DRILLING"))
				{
					rotationRate = 600 * Time.deltaTime;
				}

				// While the pause menu is up, depth does not advance and sound and particles stop.
				if (GameController.Instance.IsPauseMenu() == false)
				{
					if (rotationRate > 0)
					{
						i += rotationRate * depthSpeed;

						transform.position += Vector3.down * rotationRate * depthSpeed;

						transform.Rotate(Vector3.up, -rotationRate);

						if (drillAudioObject.IsPaused())
						{
							drillAudioObject.Unpause();

							if (engineAudioObject)
							{
								engineAudioObject.Unpause();
							}
						}
						if (_Particles)
						{
							_Particles.Play();
						}
					}
					else
					{
						drillAudioObject.Pause();

						if (engineAudioObject)
						{
							engineAudioObject.Pause();
						}
						if (_Particles)
						{
							_Particles.Stop();
						}
					}
				}
				else
				{
					drillAudioObject.Pause();

					if (engineAudioObject)
					{
						engineAudioObject.Pause();
					}
					if (_Particles)
					{
						_Particles.Stop();
					}
				}

				if (_Particles)
				{
					_Particles.transform.position = particlesPosition;
				}

                yield return null;
            }

            // Depth is set to the full thickness on exit because the last step can overshoot; a
            // thickness of zero skips the loop and reports 0.
            _CurrentDepth = thickness;

			drillAudioObject.Pause();

			if (engineAudioObject)
			{
				engineAudioObject.Pause();
			}

			if (_Particles)
			{
				_Particles.Stop();
			}
		}

        public IEnumerator Raise()
        {
            float time = 0;
            Vector3 origin = transform.position;
            Vector3 target = transform.position + Vector3.up * _RaiseHeight;

            while (time < _RaiseTime)
            {
                transform.position = Vector3.Lerp(origin, target, time / _RaiseTime);

                time += Time.deltaTime;

                yield return null;
            }

            gameObject.SetActive(false);
        }	

		/// <summary>
		/// Returns how many degrees the mouse has circled around the screen center since the last
		/// call, counting one direction only. Atan2 gives the angle in degrees, and adding 180
		/// moves it into the 0 to 360 range.
		/// </summary>
		public float MakeRotation()
		{
			Vector3 difference = Input.mousePosition;
			
			Vector2 center = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);

			difference.x -= center.x;
			difference.y -= center.y;


			float currentRotation = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
			currentRotation += 180;

			// -666 works as a reset value: the call only records the current angle and returns 0.
			if (previousRotation == -666f)
			{
				previousRotation = currentRotation;
				return 0;
			}

			float outputRotation = currentRotation - previousRotation;
			// Wraps the difference into the -180 to 180 range: previous 350 and current 10 give
			// -340, which becomes 20; previous 10 and current 350 give 340, which becomes -20 and
			// is then clamped to 0.
			if (outputRotation > 180)
			{
				outputRotation -= 360;
			}
			if (outputRotation < -180)
			{
				outputRotation += 360;
			}

			// A jump of more than 90 degrees in one frame counts as no rotation, and turning the
			// other way returns 0 rather than reversing.
			if (outputRotation > 90 || outputRotation < -90)
			{
				outputRotation = 0;
			}

			if (outputRotation < 0)
			{
				outputRotation = 0;
			}

			previousRotation = currentRotation;

			return outputRotation;
		}
	}
}
