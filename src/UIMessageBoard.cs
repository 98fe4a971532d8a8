/*
 * Keeps a rolling log of combat and item messages in a rich-text Text, newest first. Each public
 * method builds a string with colored parts and hands it to AddRichMessage. That method bolds the
 * string, pushes it on the messages stack, rebuilds the text from the newest entries and trims the
 * stack to at most seven. Start must run before any message is added, because it creates the
 * stack.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIMessageBoard : MonoBehaviour 
{
    private static int MAX_MESSAGES_SHOWN = 7;

	public Text messageBoard;
	
	public Stack<string> messages;

	void Start()
	{
		messageBoard.supportRichText = true;
		messages = new Stack<string> ();
		messageBoard.text = string.Empty;
	}
	
	void Update() 
	{
		
	}

    private void AddRichMessage(string message)
    {
        // Popped entries go to temp so they can be pushed back in their first order once Clear has
        // dropped everything older than the seventh.
        Stack<string> temp = new Stack<string>();
        messageBoard.text = string.Empty;

        messages.Push("<b>" + message + "</b>");
        // With seven stored messages and one new one, eight are on the stack; the loop writes and
        // keeps the seven newest, and Clear discards the oldest.
        for (int i = 0; i < MAX_MESSAGES_SHOWN && messages.Count > 0; i++)
        {
            string msg = messages.Pop();
            messageBoard.text += msg + "\n";
            temp.Push(msg);
        }

        messages.Clear();
        while (temp.Count > 0)
        {
            messages.Push(temp.Pop());
        }        
    }

	public void MessageEntityHit(Entity atacker, Entity defender, int damageDone)
	{
        string atackerName;
        // The player gets second-person wording; other entities are named.
        if (atacker is Player)
        {
            atackerName = "You hit ";
        }
        else
        {
            atackerName = atacker.entityName + " hits ";
        }

        AddRichMessage(atackerName + defender.entityName + " for <color=#ff0000ff>" + damageDone + " hp</color>!");
	}

	public void MessageEntityDead(Entity e)
	{
        AddRichMessage(e.entityName + " <color=#ff0000ff>died!</color>");
	}

	public void MessageAtackMissed(Entity atacker, Entity defender)
	{
        AddRichMessage(atacker.entityName + " <color=#ff0000ff>missed</color> " + defender.entityName + "!");	
	}

	public void GotExposed(Entity e)
	{
        AddRichMessage(e.entityName + " <color=#ff0000ff>got exposed!</color>");
    }

	public void InformNoItemToPickUp (Entity e)
	{
		AddRichMessage (e.entityName + " could not find any item to pickup.");
	}

	public void InformItemPickedUp (Entity e, Item i)
	{
        AddRichMessage("<color=#ff0000ff>" + i + "</color> was picked up by " + e.entityName);
	}

	public void InformEquiped (Entity e, Item i)
	{
        // Equip and unequip messages are shown only for the player.
        if(e is Player)
        {
		    AddRichMessage (e.entityName + " equiped " + "<color=#ff0000ff>"+ i.resourceName + "</color>");
		}
	}

    public void InformUnEquiped (Entity e, Item i)
    {
		if(e is Player)
		{
			AddRichMessage (e.entityName + " unequiped " + "<color=#ff0000ff>"+ i.resourceName + "</color>");
		}
    }

    public void MessageEntityBlocked(Entity atacker, Entity defender, int dmgBlocked)
    {
		AddRichMessage (defender.entityName + "<color=#ff0000ff> blocked " + dmgBlocked + "</color> damage from "  + atacker.entityName );
    }

    public void Inform(string msg)
    {
		AddRichMessage (msg);
    }

}
