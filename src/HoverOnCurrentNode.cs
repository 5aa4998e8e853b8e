/*
 * Moves a marker on the level map from the node of the highest level played toward the next one.
 * Start reads each node's number from the text after the first underscore in its name, matches it
 * against LevelData.Instance.GetHighestLevel(), and parents the marker under the target node's
 * parent. Update then eases the marker's local position from the start node to the target over
 * TransitionTime seconds.
 */
using UnityEngine;

public class HoverOnCurrentNode : MonoBehaviour
{
    private LevelNodeController targetNode;
    private LevelNodeController startNode;
    private float transitionTimer;

    [SerializeField]
    private float TransitionTime = 2f;

    // Use this for initialization
    private void Start()
    {
        MapSectionController[] sections = GameObject.FindObjectsOfType<MapSectionController>();
        LevelNodeController[] nodes = GameObject.FindObjectsOfType<LevelNodeController>();

        foreach (var node in nodes)
        {
            // A name such as "Node_4" yields 4. A name without an underscore throws
            // IndexOutOfRangeException, and non-numeric text throws FormatException.
            var nodeNumber = int.Parse(node.name.Split('_')[1]);
            if (LevelData.Instance.GetHighestLevel() == nodeNumber)
            {
                startNode = node;
            }

            if (LevelData.Instance.GetHighestLevel() + 1 == nodeNumber)
            {
                transitionTimer = 0;
                targetNode = node;
                this.transform.SetParent(node.transform.parent);
            }
        }

        // No node matches the highest level before any level is played unless a node is numbered
        // 0, so the marker then starts on the target.
        if (startNode == null)
        {
            startNode = targetNode;
        }

        // With every level played there is no next node, so the marker goes to the last one.
        if (targetNode == null)
        {
            targetNode = startNode;
            this.transform.SetParent(startNode.transform.parent);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (transitionTimer < TransitionTime)
        {
            transitionTimer += Time.deltaTime;
            // Capping at TransitionTime makes the final amount exactly 1: with TransitionTime 2, a
            // timer of 1.8 plus 0.5 is capped to 2, and the next frame skips the block.
            transitionTimer = Mathf.Min(TransitionTime, transitionTimer);
            this.transform.localPosition = EaseFunctions.ease(EaseFunctions.EaseFunction.EASEOUTCUBIC, startNode.transform.localPosition, targetNode.transform.localPosition, transitionTimer / TransitionTime);
        }
    }
}
