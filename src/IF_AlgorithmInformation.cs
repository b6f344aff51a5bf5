/*
 * Static coroutine commands for ship scripts: each takes an ArrayList whose item 0 is the ship
 * GameObject and whose later items are parameters. A negative number or "?" direction draws a
 * random value from the IF_VariableValueCircle sets. Actions set IF_AIBehavior fields or turn the
 * ship over frames, while conditions test the arena and pick a jump index through
 * Information_ChangeCommandIndex. Condition_ScanForOpponent stores the found position in
 * detectOpponentLocation, with (0, 1000, 0) meaning none, and Action_TurnToOpponent reads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IF_AlgorithmInformation : MonoBehaviour
{
	
	#region METHODS

    #region ACTION

    /// <summary>
    /// Speeds above -1 are used as given. Otherwise int Random.Range excludes its upper bound, so
    /// the +1 makes the int-cast Spaceship_1.moveSpeed reachable: if that is 5, the result is 0 to
    /// 5.
    /// </summary>
    public static IEnumerator Action_SetSpeed(ArrayList parameter)
    {
        GameObject target = parameter[0] as GameObject;
        IF_AIBehavior aiBehaivor = target.GetComponent<IF_AIBehavior>();

        if ((float)parameter[1] > -1)
        {
            aiBehaivor.moveSpeed = (float)parameter[1];
        }
        else
        {
            aiBehaivor.moveSpeed = Random.Range(0, (int)IF_AIProperties.Spaceship_1.moveSpeed + 1);
        }
        
        yield return null;
    }

    /// <summary>
    /// A negative hold waits a random whole 0 to 10 seconds.
    /// </summary>
    public static IEnumerator Action_HoldAllActions(ArrayList parameter)
    {
        float holdTime = (float)parameter[1];

        if (holdTime < 0)
        {
            holdTime = Random.Range(0, 10 + 1);
        }

        yield return new WaitForSeconds(holdTime);
    }

    /// <summary>
    /// Parameters are 1 turning speed, 2 degrees and 3 direction. "L" turns by minus the degrees
    /// and every other name by plus; the coroutine ends when the target angles are reached.
    /// </summary>
    public static IEnumerator Action_Turning(ArrayList parameter)
    {
        GameObject target = parameter[0] as GameObject;
        float turningSpeed = (float)parameter[1];
        float degree = (float)parameter[2];
        int[] angleList = IF_VariableValueCircle.degreeSet;

        if (degree < 0)
        {
            degree = angleList[Random.Range(0, angleList.Length)] * 1f;
        }

        string directionName = parameter[3].ToString();

        if (directionName == "?")
        {
            int randomDirection = Random.Range(0, IF_VariableValueCircle.direction2DSet.Length);
            directionName = IF_VariableValueCircle.direction2DSet[randomDirection];
        }

        Vector3 direction = Vector3.zero;
        bool passDirectionCheck = false;
        float degreeMultiplier = degree / 90;
        float timeDuration = 0;

        if (directionName == "L")
        {
            // Euler angles here can leave 0 to 360: yaw 30 turning 90 left aims at -60, and
            // Vector3.Lerp sweeps the yaw straight from 30 to -60.
            direction = target.transform.eulerAngles + new Vector3(0, -degree, 0);
            passDirectionCheck = true;
        }
        else
        {
            direction = target.transform.eulerAngles + new Vector3(0, degree, 0);
            passDirectionCheck = true;
        }

        if (degreeMultiplier == 0)
        {
            degreeMultiplier = 1f;
        }

        if (passDirectionCheck)
        {
            Vector3 startEulerAngle = target.transform.eulerAngles;
            float duration = 0;
            // Progress per second is durationStep over degrees/90, with 1 used when the degrees
            // are zero. At turning speed 5 the step is 2/6, so 90 degrees takes 3 seconds and 180
            // takes 6.
            float durationStep = 1f / ((11f - turningSpeed) / 2f);
            
            while (duration < 1)
            {
                duration += durationStep * Time.deltaTime / degreeMultiplier;
                if (duration > 1f)
                {
                    duration = 1f;
                }

                target.transform.eulerAngles = Vector3.Lerp(startEulerAngle, direction, duration);
                timeDuration += Time.deltaTime;
                yield return null;
            }
        }
    }

    /// <summary>
    /// Parameter 1 is turning speed. Turns only the yaw toward detectOpponentLocation, and does
    /// nothing when that holds (0, 1000, 0).
    /// </summary>
    public static IEnumerator Action_TurnToOpponent(ArrayList parameter)
    {
        GameObject target = parameter[0] as GameObject;
        IF_AIBehavior aiBehaivor = target.GetComponent<IF_AIBehavior>();
        float turningSpeed = (float)parameter[1];
        Vector3 opponentPosition = aiBehaivor.detectOpponentLocation;
        float preSpeed = aiBehaivor.moveSpeed;

        if (opponentPosition != new Vector3(0, 1000, 0))
        {
            Vector3 startEulerAngle = target.transform.eulerAngles;
            float degree = 0f;

            float xDiff = target.transform.position.x - opponentPosition.x;
            float zDiff = target.transform.position.z - opponentPosition.z;
            // The offset runs from opponent to ship, so Atan2 gives the yaw facing away and +180
            // reverses it. For example, an opponent 10 units along +x gives Atan2(-10, 0) = -90,
            // so yaw 90, facing +x.
            degree = Mathf.Atan2(xDiff, zDiff) * 180 / Mathf.PI + 180;

            Vector3 direction = new Vector3(target.transform.eulerAngles.x, degree, target.transform.eulerAngles.z);
            // The time scales with the size of the turn, so 180 degrees takes twice as long as 90.
            float degreeMultiplier = Mathf.Abs(Mathf.DeltaAngle(startEulerAngle.y, degree)) / 90;
            float timeDuration = 0;
            float duration = 0;
            float durationStep = 1f / ((11f - turningSpeed) / 2f);

            while (duration < 1f)
            {
                duration += durationStep * Time.deltaTime / degreeMultiplier;
                if (duration > 1f)
                {
                    duration = 1f;
                }

                target.transform.rotation = Quaternion.Lerp(Quaternion.Euler(startEulerAngle), Quaternion.Euler(direction), duration);
                timeDuration += Time.deltaTime;
                yield return null;
            }
            // Restores the speed read at the start, overwriting any change made during the turn.
            aiBehaivor.moveSpeed = preSpeed;
        }
    }

    #endregion

    #region CONDITION

    /// <summary>
    /// Parameters are 1 range, 2 direction, 3 true index, 4 false index and 5 event type. Three
    /// parallel rays, one from the centre and two offset sideways, pick the true index if any ray
    /// first hits a collider tagged "Arena Border".
    /// </summary>
    public static IEnumerator Condition_BorderInRange(ArrayList parameter)
    {
        GameObject target = parameter[0] as GameObject;
        IF_AIBehavior aiBehaivor = target.GetComponent<IF_AIBehavior>();
        float range = (float)parameter[1];
        int[] rangeList = IF_VariableValueCircle.rangeSet;

        if (range < 0)
        {
            range = rangeList[Random.Range(0, rangeList.Length)] * 1f;
        }

        string directionName = parameter[2].ToString();

        if (directionName == "?")
        {
            int randomDirection = Random.Range(0, IF_VariableValueCircle.direction3DSet.Length);
            directionName = IF_VariableValueCircle.direction3DSet[randomDirection];
        }

        int trueIndex = (int)parameter[3];
        int falseIndex = (int)parameter[4];
        string eventType = parameter[5].ToString();
        Vector3 pointDirection = Vector3.zero;
        Vector3 pointDirectionSub_1 = Vector3.zero;
        Vector3 pointDirectionSub_2 = Vector3.zero;
        bool borderInRange = false;

        // Forward and back rays start 7 units to each side and reach 7 further; side rays start 8
        // units ahead and behind and reach 5 further.
        if (directionName == "F")
        {
            pointDirection = target.transform.forward;
            pointDirectionSub_1 = target.transform.right * 7f;
            pointDirectionSub_2 = -target.transform.right * 7f;
            range += 7f;
        }
        else if (directionName == "B")
        {
            pointDirection = -target.transform.forward;
            pointDirectionSub_1 = target.transform.right * 7f;
            pointDirectionSub_2 = -target.transform.right * 7f;
            range += 7f;
        }
        else if (directionName == "L")
        {
            pointDirection = -target.transform.right;
            pointDirectionSub_1 = target.transform.forward * 8f;
            pointDirectionSub_2 = -target.transform.forward * 8f;
            range += 5f;
        }
        else if (directionName == "R")
        {
            pointDirection = target.transform.right;
            pointDirectionSub_1 = target.transform.forward * 8f;
            pointDirectionSub_2 = -target.transform.forward * 8f;
            range += 5f;
        }

        RaycastHit hitData;

        // Raycast returns only the nearest hit, so any other collider in front of the border hides
        // it from that ray.
        if (Physics.Raycast(target.transform.position, pointDirection, out hitData, range) && hitData.collider.gameObject.tag == "Arena Border")
        {
            borderInRange = true;
        }
        if (Physics.Raycast(target.transform.position + pointDirectionSub_1, pointDirection, out hitData, range) && hitData.collider.gameObject.tag == "Arena Border")
        {
            borderInRange = true;
        }
        if (Physics.Raycast(target.transform.position + pointDirectionSub_2, pointDirection, out hitData, range) && hitData.collider.gameObject.tag == "Arena Border")
        {
            borderInRange = true;
        }

        if (borderInRange)
        {
            Information_ChangeCommandIndex(aiBehaivor, eventType, trueIndex);
        }
        else
        {
            Information_ChangeCommandIndex(aiBehaivor, eventType, falseIndex);
        }

        yield return null;
    }

    /// <summary>
    /// Parameters are 1 range, 2 true index, 3 false index and 4 event type. Grows the child "Radar
    /// Circle" until its IF_Radar reports detectOpponent or the full size is reached, keeping a
    /// moving ship at speed 1. It then jumps, fades the ring and restores both the ring and the
    /// speed.
    /// </summary>
    public static IEnumerator Condition_ScanForOpponent(ArrayList parameter)
    {
        GameObject target = parameter[0] as GameObject;
        IF_AIBehavior aiBehaivor = target.GetComponent<IF_AIBehavior>();
        GameObject radarObject = target.transform.FindChild("Radar Circle").gameObject;
        Material radarMat = radarObject.renderer.material;
        IF_Radar radarComponent = radarObject.GetComponent<IF_Radar>();
        float range = (float)parameter[1];
        int[] rangeList = IF_VariableValueCircle.rangeSet;

        if (range < 0)
        {
            range = rangeList[Random.Range(0, rangeList.Length)] * 1f;
        }

        range += 100;
        int trueIndex = (int)parameter[2];
        int falseIndex = (int)parameter[3];
        string eventType = parameter[4].ToString();
        float currentSpeed = aiBehaivor.moveSpeed;

        if (aiBehaivor.moveSpeed > 0)
        {
            aiBehaivor.moveSpeed = 1;
        }

        bool enemyInRange = false;
        float duration = 0;
        // The ring grows 150 units per second: range 50 becomes 150 wide in 1 second, and range
        // 200 becomes 300 in 2.
        float durationStep = 1f / (range / 150f);

        radarObject.audio.Play();

        while (duration < 1 && !enemyInRange)
        {
            duration += durationStep * Time.deltaTime;

            if (duration > 1f)
            {
                duration = 1f;
            }

            radarObject.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(range, 1, range), duration);

            if (radarComponent.detectOpponent != null)
            {
                enemyInRange = true;
            }
            yield return null;
        }

        if (enemyInRange)
        {
            aiBehaivor.detectOpponentLocation = radarComponent.detectOpponent.transform.position;
            Information_ChangeCommandIndex(aiBehaivor, eventType, trueIndex);
        }
        else
        {
            aiBehaivor.detectOpponentLocation = new Vector3(0, 1000, 0);
            Information_ChangeCommandIndex(aiBehaivor, eventType, falseIndex);
        }

        duration = 0;
        // The fade takes 0.25 seconds. A found opponent fades from full alpha, otherwise it fades
        // from the material's own alpha, and the saved colour is put back afterwards.
        durationStep = 4f;
        Color color = radarMat.color;
        float startAlpha = 1f;

        if (!enemyInRange)
        {
            startAlpha = color.a;
        }

        while (duration < 1)
        {
            duration += durationStep * Time.deltaTime;

            if (duration > 1f)
            {
                duration = 1f;
            }

            radarMat.color = new Color(color.r, color.g, color.b, Mathf.Lerp(startAlpha, 0, duration));
            yield return null;
        }

        // Clearing detectOpponent and zeroing the scale let the next scan start fresh.
        radarMat.color = color;
        radarObject.transform.localScale = Vector3.zero;
        aiBehaivor.moveSpeed = currentSpeed;
        radarComponent.detectOpponent = null;
        yield return null;
    }

    /// <summary>
    /// Sets onFiring and completes after one frame.
    /// </summary>
    public static IEnumerator Action_StartFiring(ArrayList parameter)
    {
        GameObject target = parameter[0] as GameObject;
        IF_AIBehavior aiBehaivor = target.GetComponent<IF_AIBehavior>();
        aiBehaivor.onFiring = true;

        yield return null;
    }

    /// <summary>
    /// Clears onFiring, the counterpart of Action_StartFiring.
    /// </summary>
    public static IEnumerator Action_StopFiring(ArrayList parameter)
    {
        GameObject target = parameter[0] as GameObject;
        IF_AIBehavior aiBehaivor = target.GetComponent<IF_AIBehavior>();
        aiBehaivor.onFiring = false;

        yield return null;
    }

    #endregion

    #region INFORMATION

    /// <summary>
    /// Any event type other than "Start" or "Update" changes no index, so the condition's result is
    /// dropped.
    /// </summary>
    public static void Information_ChangeCommandIndex(IF_AIBehavior targetBehavior, string eventType, int indexToChange)
    {
        if (eventType == "Start")
        {
            targetBehavior.currentStartIndex = indexToChange;
        }
        else if (eventType == "Update")
        {
            targetBehavior.currentUpdateIndex = indexToChange;
        }
    }

    #endregion

    #endregion
	
	#region PROPERTIES

    /// <summary>
    /// Two static sets of algorithm, parameter and condition index strings, shared by everything
    /// that uses this class.
    /// </summary>
    public static List<string> algorithm_1 = new List<string>();

    public static List<string> parameter_1 = new List<string>();

    public static List<string> conditionIndex_1 = new List<string>();

    public static List<string> algorithm_2 = new List<string>();

    public static List<string> parameter_2 = new List<string>();

    public static List<string> conditionIndex_2 = new List<string>();

    #endregion
}
