using UnityEngine;

/// <summary>
/// Something that takes damage: a direct hit, with or without the surface normal, or a splash
/// scaled by splashFactor; and a push from its damager.
/// </summary>
public interface IDamageable : IDamageableBase {
    string entityName { get; }
    void Damage(IDamager damager, Vector3 point, Collider col = null);
    void Damage(IDamager damager, Vector3 point, Vector3 normal, Collider col = null);
    void Damage(IDamager damager, float splashFactor, Vector3 point, Collider col = null);
    void Damage(IDamager damager, float splashFactor, Vector3 point, Vector3 normal, Collider col = null);
    void AddForce(Vector3 force, IDamager damager);
}
