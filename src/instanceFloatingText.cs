using UnityEngine;

/// <summary>
/// The UI canvas that holds the floating score texts; EnemyAI parents each one to it.
/// </summary>
public class instanceFloatingText : MonoBehaviour {
    public static instanceFloatingText instance;

    // Use this for initialization
    void Start () {
        instance = this;
    }
}
