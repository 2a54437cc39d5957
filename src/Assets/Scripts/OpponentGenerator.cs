/*
 * Spawns opponent waves along waypoint paths. InitPaths turns each path object's children into a
 * subdivided waypoint list with depth set by height, loads the wave elements and prepares the
 * first element. The CreateOpponent coroutine spawns that element's opponents one by one and then
 * calls CheckIfWaveContinues. That method either prepares and starts the next element or, at the
 * end of a wave, switches to a boss wave or advances the wave and prepares its first element
 * without starting it. currentWaveElement is the index of the next element to prepare. Waves from
 * 10 upward cycle through wave parameter entries 10 to 14.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one path's waypoints; EnlargePaths replaces the list with a subdivided copy.
/// </summary>
[System.Serializable]
public class PathVariables
{
    public List<Vector3> Wps;
    public PathVariables(List<Vector3> wps)
    {
        Wps = wps;
    }
}

public class OpponentGenerator : MonoBehaviour
{
    public Transform opponentsParent;

    /// <summary>
    /// Scratch list rebuilt for each path inside InitPaths.
    /// </summary>
    List<Vector3> processingWps = new List<Vector3>();

    public List<PathVariables> pathVariables = new List<PathVariables>();

    private GameObject createdOpponent;

    private SingleWaveElement[] currentWaveElements;
    /// <summary>
    /// Index of the next wave element to prepare; DeclareCurrentWaveElementVariables advances it
    /// after reading.
    /// </summary>
    public int currentWaveElement;
    private int currentWaveElementCount;
    private int currentWaveElementOpponentLevel;
    private int currentWaveOpponentCount;

    [HideInInspector] public GameObject opponentToSpawn;
    public bool isBossLevel;

    private float opponentSpawningTreshold;

    public GameObject[] opPaths;
    [HideInInspector] public int totalPathCount;

    int selectedPathIndex;
    Vector3[] selectedPathWps;

    private int currentLevelForParameters;
    /// <summary>
    /// True once the last element of a wave has finished spawning; EndWaveIfNotFinished checks it.
    /// </summary>
    private bool isCurrentWaveElementsEnd;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void DeclareCurrentWaveElementVariables()
    {
        if (isBossLevel)
        {
            print("Declaring Boss Variables");
            currentWaveElementCount = 1;
            currentWaveElementOpponentLevel = 0;
            int bossElementIndex = 0;
            // Example with three bosses: wave 9 uses boss 0, wave 19 uses boss 1, and wave 20 or
            // later uses the last boss at a random level from extremeModeLevel to extremeModeLevel
            // + 4.
            if (GameManager.Instance.currentWave / 10 + 1 >= GameConstants.Instance.tdBosses.bosses.Length)
            {
                bossElementIndex = GameConstants.Instance.tdBosses.bosses.Length - 1;
                currentWaveElementOpponentLevel = UnityEngine.Random.Range(GameManager.Instance.extremeModeLevel, GameManager.Instance.extremeModeLevel + 5);
            }
            else
            {
                bossElementIndex = GameManager.Instance.currentWave / 10;
            }
                opponentToSpawn = GameConstants.Instance.tdBosses.bosses[bossElementIndex];
                currentWaveOpponentCount = 1;
        }
        else
        {
            currentWaveElementCount = currentWaveElements.Length;
            currentWaveOpponentCount = currentWaveElements[currentWaveElement].Count;
            if (GameManager.Instance.currentWave < 10)
            {
				currentWaveElementOpponentLevel = currentWaveElements[currentWaveElement].OpponentLevel;
				opponentToSpawn = currentWaveElements[currentWaveElement].OpponentType;
			}
            else if (GameManager.Instance.currentWave >= GameManager.Instance.waveCount)
            {
                if (GameManager.Instance.extremeModeLevel <= 20)
                {
                    currentWaveElementOpponentLevel = UnityEngine.Random.Range(GameManager.Instance.extremeModeLevel, GameManager.Instance.extremeModeLevel + 5);
				}
				else
                {
                    currentWaveElementOpponentLevel = GameManager.Instance.extremeModeLevel + 1;
                }
				opponentToSpawn = GameConstants.Instance.tdOpponents.opponents[UnityEngine.Random.Range(GameConstants.Instance.tdOpponents.opponents.Length - 4, GameConstants.Instance.tdOpponents.opponents.Length)];
			}
            else 
            {
                currentWaveElementOpponentLevel = 0;
				// Example: wave 17, element 1 gives (17 - 10) / 5 + 1 = 2.
				opponentToSpawn = GameConstants.Instance.tdOpponents.opponents[(GameManager.Instance.currentWave - 10) / 5 + currentWaveElement];
			}
        }
        currentWaveElement += 1;

    }

    public IEnumerator CreateOpponent()
    {
        // Uses the prefab's speed before per-instance changes; e.g. speed 2 at level 4 waits 1 /
        // 2.2 ≈ 0.45 s between spawns.
        opponentSpawningTreshold = 1f / (opponentToSpawn.GetComponent<OpponentManager>().speed + (currentWaveElementOpponentLevel * 0.05f));
        for (int i = 0; i < currentWaveOpponentCount; i++)
        {
            // Each opponent picks its path independently.
            selectedPathWps = ChoosePath();
            createdOpponent = Instantiate(opponentToSpawn, selectedPathWps[0], Quaternion.identity, opponentsParent);
            createdOpponent.transform.localScale *= GameManager.Instance.bgScaleFactor;
            createdOpponent.GetComponent<OpponentManager>().waypoints = selectedPathWps;
            // Example: speed 2 at level 4 becomes 2.8, and HARD raises it to 3.08.
            createdOpponent.GetComponent<OpponentManager>().speed += (currentWaveElementOpponentLevel * 0.2f);
            switch (GameManager.Instance.gameDifficulty)
            {
                case GameDifficulty.EASY:
                    createdOpponent.GetComponent<OpponentManager>().speed *= 1f;
                    break;
                case GameDifficulty.MEDIUM:
                    createdOpponent.GetComponent<OpponentManager>().speed *= 1.05f;
                    break;
                case GameDifficulty.HARD:
                    createdOpponent.GetComponent<OpponentManager>().speed *= 1.1f;
                    break;
            }
            // The wait also follows the last spawn, so the next element starts one interval later.
            yield return new WaitForSeconds(opponentSpawningTreshold);
        }
        CheckIfWaveContinues();
	}

	private void CheckIfWaveContinues()
    {
        if (currentWaveElement >= currentWaveElementCount)
        {
            isCurrentWaveElementsEnd = true;
            currentWaveElement = 0;
            // The wave before each tenth becomes a boss wave without advancing currentWave; the
            // wave only advances after the boss wave ends.
            if ((GameManager.Instance.currentWave + 1) % 10 == 0 && !isBossLevel)
            {
                print("Boss Level");
                isBossLevel = true;
            }
            else
            {
                GameManager.Instance.IncreaseCurrentWave();
                isBossLevel = false;
                if (GameManager.Instance.currentWave < 10)
                {
                    currentWaveElements = GameManager.Instance.currentLevelElements.levelParameters.waveParameters[GameManager.Instance.currentWave].singleWaveElements;
                }
                else
                {
                    // Example: wave 17 maps to entry 10 + 7 % 5 = 12.
                    currentLevelForParameters = 10 + (GameManager.Instance.currentWave - 10) % 5;
                    currentWaveElements = GameManager.Instance.currentLevelElements.levelParameters.waveParameters[currentLevelForParameters].singleWaveElements;
                }
            }
            // Prepares the next wave's first element but does not start spawning it.
            DeclareCurrentWaveElementVariables();
		}
        else
        {
            isCurrentWaveElementsEnd = false;
            DeclareCurrentWaveElementVariables();
            StartCoroutine(CreateOpponent());
        }
    }

    /// <summary>
    /// Sums every element's Count, which relies on DeclareCurrentWaveElementVariables having set
    /// currentWaveElementCount to the array length.
    /// </summary>
    public void SetTotalOpponentCountForCurrentWave()
    {
        GameManager.Instance.totalOpponentCountInCurrentWave = 0;
        if (isBossLevel)
        {
            GameManager.Instance.totalOpponentCountInCurrentWave = 1;
        }
        else
        {
            for (int i = 0; i < currentWaveElementCount; i++)
            {
                GameManager.Instance.totalOpponentCountInCurrentWave += currentWaveElements[i].Count;
            }
        }
    }

    public void EndWaveIfNotFinished()
    {
        if (!isCurrentWaveElementsEnd)
        {
            // The running coroutine rereads this count on each loop, so it stops spawning. Moving
            // the index to the end makes CheckIfWaveContinues treat the wave as finished.
            currentWaveOpponentCount = 0;
            currentWaveElement = currentWaveElementCount;
        }
    }

    public void DestroyAllEnemies()
    {
        // Destroy takes effect at the end of the frame, so iterating the children while destroying
        // them is fine.
        foreach (Transform child in opponentsParent)
        {
            Destroy(child.gameObject);
        }
    }

    public void InitPaths(GameObject[] paths)
    {
        opPaths = paths;
        totalPathCount = opPaths.Length;
        // At wave 10 both branches give entry 10, which matches the mapping in
        // CheckIfWaveContinues.
        if (GameManager.Instance.currentWave > 10)
        {
            currentLevelForParameters = 10 + (GameManager.Instance.currentWave - 10) % 5;
        }
        else
        {
            currentLevelForParameters = GameManager.Instance.currentWave;
        }

        pathVariables.Clear();
        for (int i = 0; i < totalPathCount; i++)
        {
            processingWps = new List<Vector3>();
            foreach (Transform child in opPaths[i].transform)
            {
                processingWps.Add(child.transform.position);
            }
            pathVariables.Add(new PathVariables(processingWps));
            EnlargePaths(i);
        }
        currentWaveElements = GameManager.Instance.currentLevelElements.levelParameters.waveParameters[currentLevelForParameters].singleWaveElements;
        GameManager.Instance.inGameUIManager.UpdateRemainingOpponentsForGameOver();
		DeclareCurrentWaveElementVariables();
    }

    Vector3[] ChoosePath()
    {
        selectedPathIndex = Random.Range(0, totalPathCount);
        // ToArray gives each opponent its own copy of the waypoints.
        return pathVariables[selectedPathIndex].Wps.ToArray();
    }

    /// <summary>
    /// Splits each segment into ceil(length / 3) equal steps, so points are at most 3 units apart,
    /// and keeps the final waypoint. Example: (0,0) to (7,0) yields x = 0, 2.33 and 4.67, then 7.
    /// </summary>
    void EnlargePaths(int currentPath)
    {
        List<Vector3> enlargedWps = new List<Vector3>();
        Vector3 midValue;
        int maxIterationForMidpoint;
        for (int i = 0; i < pathVariables[currentPath].Wps.Count; i++)
        {
            if (i+1 < pathVariables[currentPath].Wps.Count)
            {
                maxIterationForMidpoint = Mathf.CeilToInt(Vector3.Distance(pathVariables[currentPath].Wps[i + 1], pathVariables[currentPath].Wps[i]) / 3f);
                midValue = pathVariables[currentPath].Wps[i + 1] - pathVariables[currentPath].Wps[i];
                midValue /= maxIterationForMidpoint;
                // A zero-length segment gives zero steps, so the first of two identical waypoints
                // is dropped.
                for (int j = 0; j < maxIterationForMidpoint; j++)
                {
                    enlargedWps.Add(pathVariables[currentPath].Wps[i] + (midValue * j));
                }
            }
            else
            {
                enlargedWps.Add(pathVariables[currentPath].Wps[i]);
            }

        }
        pathVariables[currentPath].Wps = enlargedWps;
        OrganizeWpsZOffset(currentPath);
    }

    void OrganizeWpsZOffset(int currentPath)
    {
        for (int i = 0; i < pathVariables[currentPath].Wps.Count; i++)
        {
            pathVariables[currentPath].Wps[i] = new Vector3(pathVariables[currentPath].Wps[i].x,pathVariables[currentPath].Wps[i].y, ZPosAccordingToHeigt(pathVariables[currentPath].Wps[i].y));
        }
    }

    /// <summary>
    /// Both branches compute -0.1 - 0.9 * (top - y) / top. Example: z is -0.1 at the top edge, -1.0
    /// at y = 0 and -1.9 at the bottom, so lower points sit at more negative z.
    /// </summary>
    float ZPosAccordingToHeigt(float y)
    {
        if (y >= 0)
        {
            return -0.1f + ((GameManager.Instance.screenTopPoint - y) * (-0.9f) / GameManager.Instance.screenTopPoint);
        }
        else
        {
            return -0.1f + ((GameManager.Instance.screenTopPoint + Mathf.Abs(y)) * (-0.9f) / GameManager.Instance.screenTopPoint);
        }
    }
}
