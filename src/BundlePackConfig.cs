/*
 * Singleton holding the special bundle group and the list of regular bundle groups.
 */
using UnityEngine;

public class BundlePackConfig : SingletonSingle<BundlePackConfig>
{
    public BundleGroup bundleSpecial;

    public BundleGroup[] listBundleGroup;
}
