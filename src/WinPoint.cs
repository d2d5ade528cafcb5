/*
 * Level-end trigger: any collider on Data.self.playerLayer sets isGameWin and calls SetWinState on
 * that object's Player.
 */
using UnityEngine;

public class WinPoint : MonoBehaviour
{
    void Start()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            Player player = other.GetComponent<Player>();
            Data.self.isGameWin = true;
            player.SetWinState();
        }
    }
}
