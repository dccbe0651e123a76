/*
 * Struct holding an index, distance and name for one hit.
 */
using UnityEngine;

struct casthit { public int index; public float distance; public string name; }
