/*
 * Trigger volume that reacts only to the Player and either opens the victory score screen or loads
 * newScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagement : MonoBehaviour
{
    public bool TriggerResultScreen = false;
    public string newScene = null;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            if (TriggerResultScreen)
            {
                // Needs a FinNiveauScore in the scene whose Start has already run.
                FinNiveauScore.instance.OpenScoreReason(RaisonFinNiveau.JoueurVictoire);
            }
            else
            {
                SceneManager.LoadScene(newScene);
            }
        }
    }
}
