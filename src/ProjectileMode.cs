/// <summary>
/// How a projectile moves and finds what it hits: by its rigidbody's collisions, by one cast at
/// start (ray or sphere), or by casts along the path it moved each physics step (ray or sphere).
/// </summary>
public enum ProjectileMode {
    RIGID,
    HITSCAN,
    SPHERESCAN,
    PATHRAY,
    PATHSPHERE
}
