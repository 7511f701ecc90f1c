/*
 * Builds a race scene by choosing one random layout index and switching on that layout's path,
 * spawn points, start and finish lines, power-ups, cinematic camera points and, for
 * checkpoint-style races, its checkpoints. It then hands the chosen containers to RaceManager and
 * plays an intro sound named for the race type. Initialize drives both steps, and Start only
 * requests an ad.
 */
using UnityEngine;
using RGSK;
public class RacingSetup : MonoBehaviour
{
    public RaceData data;
    public void Start()
    {
        SingeltonBase<AdsManager>.Instance.RequestForAd();
    }
    public void Initialize()
    {
        
        SetRaceData();
        MissionDescriptionSound();
    }
    void SetRaceData()
    {
        if (data == null) return;
        // Integer Random.Range excludes the upper bound, so with three paths randomVal is 0, 1 or
        // 2. That same index is used for every array below, so all arrays must list layouts in the
        // same order and be at least as long as pathContainer.
        int randomVal = UnityEngine.Random.Range(0, data.pathContainer.Length);
        if (data.pathContainer.Length > 0)
        {
            data.pathContainer[randomVal].gameObject.SetActive(true);
            RaceManager.instance.pathContainer = data.pathContainer[randomVal];
        }
        if (data.spawnpointContainer.Length > 0)
        {
            data.spawnpointContainer[randomVal].gameObject.SetActive(true);
            RaceManager.instance.spawnpointContainer = data.spawnpointContainer[randomVal];
        }
       
            data.finishLine[randomVal].gameObject.SetActive(true);
            data.startLine[randomVal].gameObject.SetActive(true);
        
            data.powerUps[randomVal].gameObject.SetActive(true);
        
            data.cinematicContainer[randomVal].gameObject.SetActive(true);
        
            FindObjectOfType<CinematicCamera>().CameraPositionsParent = data.cinematicContainer[randomVal];
        if (data.checkpointContainer.Length>0)
        {
         // Checkpoints are only enabled and handed to RaceManager for Checkpoints and SpeedTrap
         // races, and other race types leave the checkpoint containers untouched.
         if(RaceManager.instance._raceType==RaceManager.RaceType.Checkpoints||RaceManager.instance._raceType==RaceManager.RaceType.SpeedTrap)
         {
            data.checkpointContainer[randomVal].gameObject.SetActive(true);
            RaceManager.instance.checkpointContainer = data.checkpointContainer[randomVal];
             if(RaceManager.instance._raceType==RaceManager.RaceType.SpeedTrap)
             {
                 // Each child of the chosen container must carry a Checkpoint component, which is
                 // switched to the Speedtrap type.
                 for(int i=0;i<data.checkpointContainer[randomVal].childCount;i++)
                 {
                     data.checkpointContainer[randomVal].GetChild(i).GetComponent<Checkpoint>().checkpointType=Checkpoint.CheckpointType.Speedtrap;
                 }
             }
          }

        }
    }
    void MissionDescriptionSound()
    {
        
        // Race types not matched here play no intro sound.
        if (RaceManager.instance._raceType == RaceManager.RaceType.Checkpoints)
        {
            SoundManager.instance.PlaySound("Checkpoint Racing",true);
        }
        else if (RaceManager.instance._raceType == RaceManager.RaceType.Circuit)
        {
            SoundManager.instance.PlaySound("Circuit Racing", true);
        }
        else if (RaceManager.instance._raceType == RaceManager.RaceType.SpeedTrap)
        {
            SoundManager.instance.PlaySound("Speed Trap",true);
        }
        else if (RaceManager.instance._raceType == RaceManager.RaceType.Elimination)
        {
            SoundManager.instance.PlaySound("Elimination Racing", true);
        }
        
    }
    [System.Serializable]
    public class RaceData
    {
        public Transform[] pathContainer;
        public Transform[] spawnpointContainer;
        public Transform[] checkpointContainer;
        public Transform[] finishLine;
        public Transform[] startLine;
        public Transform[] cinematicContainer;
        public GameObject[] powerUps;
    }
}
