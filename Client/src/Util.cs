/*
 * Declares an empty Util type whose only behavior comes from its Singleton<Util> base.
 */
using UnityEngine;

public class Util :Singleton<Util> {
}
