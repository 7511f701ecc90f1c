// Stand-in for the Racing Game Starter Kit: the race manager, checkpoints, cinematic camera and
// sound manager fields that the race setup fills, with no race logic, audio or camera behind them.
using UnityEngine;

namespace RGSK
{
    public class RaceManager : MonoBehaviour
    {
        public static RaceManager instance;
        public enum RaceType { Circuit, Checkpoints, SpeedTrap, Elimination }
        public RaceType _raceType;
        public Transform pathContainer;
        public Transform spawnpointContainer;
        public Transform checkpointContainer;

        void Awake()
        {
            instance = this;
        }
    }

    public class Checkpoint : MonoBehaviour
    {
        public enum CheckpointType { Checkpoint, Speedtrap }
        public CheckpointType checkpointType;
    }

    public class CinematicCamera : MonoBehaviour
    {
        public Transform CameraPositionsParent;
    }

    public class SoundManager : MonoBehaviour
    {
        public static SoundManager instance;
        public string playing;

        void Awake()
        {
            instance = this;
        }

        public void PlaySound(string soundName, bool interrupt)
        {
            playing = soundName;
        }
    }
}
