/*
 * Cycles the attached string controller through HelpMessageIDs, moving one entry every five
 * unscaled seconds and wrapping back to the start.
 */
using UnityEngine;

[RequireComponent(typeof(UIStringController))]
public class UIHelpMessage : MonoBehaviour
{
    public int[] HelpMessageIDs;
    UIStringController selfString;
    /// <summary>
    /// Starts at -1 so the first refresh shows entry 0; with three IDs the order is 0, 1, 2, 0.
    /// </summary>
    int index = -1;
    float elapsedTime;
    int maxIndex;

    readonly float refreshTime = 5f;

    private void Awake()
    {
        selfString = GetComponent<UIStringController>();
        maxIndex = HelpMessageIDs.Length - 1;
    }

    private void Update()
    {
        elapsedTime += Time.unscaledDeltaTime;

        if (elapsedTime > refreshTime)
        {
            index++;
            index = index > maxIndex ? 0 : index;
            int messageID = HelpMessageIDs[index];
            selfString.ChangeStringID(messageID);

            elapsedTime = 0;
        }
    }

    private void OnEnable()
    {
        elapsedTime = 0;
    }
}
