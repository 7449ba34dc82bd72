/*
 * Warp-gate power-up. Beginning saves the player's z, moves player and camera far back, enters
 * warp mode, registers itself as player.travel and deactivates all vehicles. Ending restores the
 * saved z. SetGate supplies gate materials, whose _QOffset y value LateUpdate sweeps between -30
 * and 10 at one unit per second.
 */
using UnityEngine;

public class TravelState : State
{
    private float Distance;

    private Material[] GateMaters;
    private float Y;
    private int X;
    private bool isUp = false;
    private const int Max = 10;
    private const int Min = -30;

    #region Action

    /// <summary>
    /// 开始能力
    /// </summary>
    public override void beginState()
    {
        RoadManager.GateDistance = RoadManager.GateInit;
        RoadManager.OpenWarpGate = true;
        Distance = motorControl.mTran.position.z;
        motorControl.mTran.position = new Vector3(0f, 0.5f, -99999f);
        // Puts the camera 11 units behind the player.
        Camera.main.transform.position = new Vector3(0f, 5f, -100010f);
        motorControl.IntoWarpGate(true);

        player.travel = this;

        SiteClearing(false);
    }

    public override void endState()
    {
        RoadManager.OpenWarpGate = false;
        motorControl.mTran.position = new Vector3(0f, 0.5f, Distance);
        // Puts the camera 10 units behind the restored position.
        Camera.main.transform.position = new Vector3(0f, 5f, Distance - 10f);
        motorControl.IntoWarpGate(false);

        player.travel = null;

        SiteClearing(false);
    }

    public void SetGate(Material[] Maters, int x)
    {
        GateMaters = Maters;
        X = x;

        // Integer Range(0, 2) returns 0 or 1, so either direction is equally likely.
        isUp = Random.Range(0, 2) == 0;
    }

    void LateUpdate()
    {
        if (GateMaters != null)
        {
            if (isUp) { Y += Time.deltaTime; }
            else { Y -= Time.deltaTime; }

            // Reverses at the bounds; y can overshoot a bound by up to one frame's deltaTime.
            if (Y <= Min) { isUp = true; }
            else if (Y >= Max) { isUp = false; }

            for (int i = 0, c = GateMaters.Length; i < c; i++)
            {
                GateMaters[i].SetVector("_QOffset", new Vector4(X, Y));
            }
        }
    }

    #endregion
}
