using UnityEngine;

[ExecuteInEditMode]
public class ParticleDelay : MonoBehaviour
{
    public float m_delayTime;

    /// <summary>
    /// Holds -1 until Start copies m_delayTime; Start also runs in the editor.
    /// </summary>
    private float m_preDelay = -1f;

    // Use this for initialization
    private void Start()
    {
        m_preDelay = m_delayTime;
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
