/*
 * Holds one jackpot participant: a nick with a random-suffixed id, an avatar, and skins whose
 * summed prices give the bot's stake. Queued skins move into the stake only once they have a
 * price.
 */
using System.Collections.Generic;
using UnityEngine;

public class JackpotBot
{
	public Sprite avatar;
	private string nick = "Bot";
	public List<Skin> queuedSkins = new List<Skin>();
	public List<Skin> skins = new List<Skin>();
	private string id = "default";
	public bool playerDeputy = false;

	public void setNick(string nick)
	{
		this.nick = nick;
		// The id is rebuilt on every setNick call, so renaming a bot gives it a new id.
		this.id = nick + "_" + Random.Range(0, 1000000000);
	}

	public string getNick()
	{
		return nick;
	}

	public string getID()
	{
		return id;
	}

	public float getSkinsValue()
	{
		float val = 0f;
		foreach(Skin skin in skins)
		{
			val += skin.getPrice();
		}
		return val;
	}

	public void update()
	{
		// Iterates over a copy because queuedSkins is changed inside the loop.
		foreach (Skin skin in new List<Skin>(queuedSkins))
			if(skin.getPrice() > 0)
			{
				skins.Add(skin);
				queuedSkins.Remove(skin);
			}
	}

	public void addSkin(Skin skin)
	{	
		if(skin != null)
		{
			// An unpriced skin gets a whole price from 2 to 14, since the integer Range excludes
			// its maximum.
			if(skin.getPrice() == 0)
				skin.setPrice(Random.Range(2,15));
			skins.Add(skin);
			Debug.Log("Bot " + nick + " got skin " + skin.toInfoString());
		}
	}
}
