/*
 * Stands in as a damageable for another GameObject. Awake finds the IDamageable on the assigned
 * object, and entityName and each Damage overload are passed to it unchanged. Forces are dropped,
 * and onDamaged is this object's own signal rather than the child's.
 */
using UnityEngine;

public class DummyDamageable : MonoBehaviour, IDamageableBase, IDamageable
{
    public GameObject damageable;

    private IDamageable child;

    private DamageSignal _onDamaged = new DamageSignal();

    public string entityName { get { return child.entityName; } }

    void Awake()
    {
        child = damageable.GetInterface<IDamageable>();

        // Throwing in Awake reports a wrong reference at load; otherwise the first forwarded call
        // would fail on a null child.
        if (child == null) throw new MissingComponentException("DummyDamageable (" + this.name + ")damageable' reference (" + damageable.name + ") must contain an IDamageable component");
    }

    public void Damage(IDamager damager, Vector3 point, Collider col = null)
    {
        child.Damage(damager, point, col);
    }
    public void Damage(IDamager damager, Vector3 point, Vector3 normal, Collider col = null)
    {
        child.Damage(damager, point, normal, col);
    }
    public void Damage(IDamager damager, float splashFactor, Vector3 point, Collider col = null)
    {
        child.Damage(damager, splashFactor, point, col);
    }
    public void Damage(IDamager damager, float splashFactor, Vector3 point, Vector3 normal, Collider col = null)
    {
        child.Damage(damager, splashFactor, point, normal, col);
    }
    public void AddForce(Vector3 force, IDamager damager)
    {
    }
    public DamageSignal onDamaged { get { return _onDamaged; } }
    Transform IDamageableBase.transform { get { return transform; } }
}
