/*
 * Moves a particle emitter along a random heading while it spins. It slows to rest over _lifetime
 * as its particles shrink and live longer, and then it stops emitting.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ExplosionStreamer : MonoBehaviour {
    [SerializeField]
    float _minSpeed = 10f, _maxSpeed = 50f, _lifetime = 2f, _maxRotRate = 60f;
    [SerializeField]
    float _minRotRate;
    [SerializeField]
    float _finalLifetimeFactor = 3, _finalSizeFactor = 0.2f;
    [SerializeField]
    EaseType _sizeEase = EaseType.EaseOutQuad;

    Vector3 _rotRate = Vector3.zero;

    float _t, _initSpeed, _initStartSize, _initLifetime;

    ParticleSystem _ps;

    Interpolate.EaseFunction _ease;

    void Start() {
        _initSpeed = Random.Range(_minSpeed, _maxSpeed);
        transform.rotation = Random.rotation;
        // Rotating Vector3.one gives a random axis mix of length about 1.73, which the rate scales
        // to degrees per second.
        _rotRate = Random.rotation * Vector3.one * Random.Range(_minRotRate, _maxRotRate);
        _ps = GetComponent<ParticleSystem>();
        _initStartSize = _ps.startSize;
        _initLifetime = _ps.startLifetime;
        _ease = Interpolate.Ease(_sizeEase);
    }

	void Update () {
        _t += Time.deltaTime;
        transform.Rotate(_rotRate * Time.deltaTime);

        // move in direction we're facing (bit cheaper than World Velocity)
        float speed = Mathf.Lerp(_initSpeed, 0f, _t / _lifetime);
        // Mathf.Lerp clamps its fraction, so speed stays 0 once the lifetime is over; at half the
        // lifetime it is half the start speed.
        transform.position += speed * Time.deltaTime * transform.forward;

        // scale particles
        _ps.startSize = Mathf.Lerp(_initStartSize, _initStartSize*_finalSizeFactor, Interpolate.EaseStateless(_ease, _t / _lifetime));
        // With factor 3 and a 2 s lifetime, particles emitted at 1 s live twice their original
        // lifetime.
        _ps.startLifetime = Mathf.Lerp(_initLifetime, _initLifetime*_finalLifetimeFactor, _t / _lifetime);

        // Disabling the component stops these updates too; particles already emitted still play
        // out.
        if (_t > _lifetime) {
            // disable emission
            enabled = false;
            ParticleSystem.EmissionModule em = _ps.emission;
            em.enabled = false;
        }
	}
}
