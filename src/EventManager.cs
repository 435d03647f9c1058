using UnityEngine;

/* EventManager broadcasts the events that the blocks, buttons and doors
 * subscribe to. */
public class EventManager : MonoBehaviour
{
    /* The events are weight check, destruction check, end turn and new turn. */
    public delegate void WeightCheck();
    public static event WeightCheck OnWeight;

    public delegate void DestructionCheck();
    public static event DestructionCheck OnDestruction;

    public delegate void EndTurnCheck();
    public static event EndTurnCheck OnEndTurn;

    public delegate void NewTurnCheck();
    public static event NewTurnCheck OnNewTurn;

    // Methods to broadcast the actual executions.
    /* Sends the weight check message to blocks. */
    public static void WeightCheckEvent()
    {
        if(OnWeight != null)
        {
            // The null check covers the case of no subscribers, where invoking a null event would
            // throw.
            OnWeight();
        }
    }

    /* Sends the destruction check message to blocks. */
    public static void DestructionEvent()
    {
        if(OnDestruction != null)
        {
            // Blocks not marked for destruction ignore this event, so it may fire freely.
            OnDestruction();
        }
    }

    /* Sends the end of turn message to buttons and doors. */
    public static void EndTurnEvent()
    {
        if(OnEndTurn != null)
        {
            // Fired by MoveBlock before the gravity pass begins.
            OnEndTurn();
        }
    }

    /* Sends the new turn message to buttons and doors. */
    public static void NewTurnEvent()
    {
        if(OnNewTurn != null)
        {
            // Fired only from DestroyBlocks(false), once the board has settled with nothing to
            // clear.
            OnNewTurn();
        }
    }
}
