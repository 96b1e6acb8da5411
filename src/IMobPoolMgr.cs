/*
 * Roll returns a list of names for a pool, given type bounds, instance count and flatness.
 */
using System.Collections.Generic;

public interface IMobPoolMgr {
    List<string> Roll(MobPoolName pool, int minTypes, int maxTypes, int instances, float flatness);
}
