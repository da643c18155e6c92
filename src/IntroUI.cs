/*
 * Stores one animation flag that starts true; other code sets it through SetAnimation and reads it
 * through GetAnimationState.
 */
using UnityEngine;

public class IntroUI : MonoBehaviour {

    private bool m_AnimationState = true;


    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetAnimation(bool animationState)
    {
        m_AnimationState = animationState;
    }

    public bool GetAnimationState()
    {
        return m_AnimationState;
    }


}
