/*
 * Chooses the line of text a loading screen shows when it starts. The three phrase pools live in
 * Constants and outlive this object, so Start tops up any empty pool and GetPhrase draws from them
 * without replacement, refilling a pool only once it runs dry. The first load of S1L1 straight
 * from Menu gets a fixed centred line. Otherwise a PlayerPrefs counter steps through the
 * first-time copy, one entry per load, before random phrases take over.
 */
using UnityEngine;
using System.Collections;

public class LoadingPanelHints : MonoBehaviour 
{
	string lastPhrase;

	/// <summary>
	/// Index of the next first-time line to show, read from the FirstPhrases key and written back
	/// to it.
	/// </summary>
	int firstHintIndex;

	// Use this for initialization
	void Start () 
	{
		// Refilling here as well as in GetPhrase keeps every pool non-empty before any draw. The
		// refill methods append without clearing, so they are only called on an empty pool.
		if(Constants.iapPhrases.Count < 1)
			RefillIAP ();
		
		if(Constants.moreGamesPhrases.Count < 1)
			RefillMorePhrases();
		
		if(Constants.gnomePhrases.Count < 1)
			RefillGnomePhrases();

		// This case takes priority over the hint counter and leaves the counter untouched for this
		// load.
		if(StageManager.Instance.SceneToLoad == "S1L1" && StageManager.Instance.PreviousSceneToLoad == "Menu")
		{
			GetComponent<SpriteText>().SetColor(Color.white);
			GetComponent<SpriteText>().Text = "Are you ready to help destroy all gnomes...?!";
			// A zero offset measured from the screen centre on both axes puts the text in the
			// middle of the screen. SetCamera is called after the placement fields have been
			// changed.
			GetComponent<EZScreenPlacement>().screenPos = Vector3.zero;
			GetComponent<EZScreenPlacement>().relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_CENTER;
			GetComponent<EZScreenPlacement>().relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.SCREEN_CENTER;
			GetComponent<EZScreenPlacement>().SetCamera();

		}
		else if(PlayerPrefs.HasKey("FirstPhrases"))
		{
		  // Trace: with no key, entry 0 is shown and 1 is stored; a stored value from 1 to 4 shows
		  // that entry and stores one more; once 5 is stored, every later load draws a random
		  // phrase and the counter stops changing. Copy.firstTimeCopy therefore needs at least
		  // five entries.
		  firstHintIndex = PlayerPrefs.GetInt("FirstPhrases");

		  if(firstHintIndex > 4)
		        GetComponent<SpriteText>().Text = GetPhrase();
		  else
		  {
			// The entry is shown before the counter is advanced, so the stored value names the
			// next entry to show.
			GetComponent<SpriteText>().Text = Copy.firstTimeCopy[firstHintIndex];
			firstHintIndex ++;
			
			PlayerPrefs.SetInt("FirstPhrases", firstHintIndex);
		  }
		}

		else
		{
		   // No key means the counter has never been used. Entry 0 is shown here, so the stored
		   // value starts at 1.
		   GetComponent<SpriteText>().Text = Copy.firstTimeCopy[0];
	
		   PlayerPrefs.SetInt("FirstPhrases", 1);
		}
	}

	/// <summary>
	/// Returns one random phrase and removes it from its pool, so that phrase cannot repeat until
	/// the pool has been emptied and refilled.
	/// </summary>
	string GetPhrase()
	{
		string phrase = string.Empty;

		// If an empty string were drawn from a pool, the loop would draw again instead of
		// returning it.
		while(phrase == string.Empty)
		{
			ArrayList stringArrayToUse;
			// Weighted choice of pool: above 0.8 picks the more-games lines (about 20%), above 0.3
			// the gnome lines (about 50%), and the rest the in-app purchase lines (about 30%). For
			// example, 0.55 picks the gnome pool.
			float randomNum = Random.Range(0.0f, 1.0f);

			if(randomNum > 0.8f)
			{
				if(Constants.moreGamesPhrases.Count < 1)
					RefillMorePhrases();

			    // The pool is refilled just before use if earlier draws emptied it.
			    stringArrayToUse = Constants.moreGamesPhrases;
			}

			else if(randomNum > 0.3f)
			{
				if(Constants.gnomePhrases.Count < 1)
					RefillGnomePhrases();
				
				stringArrayToUse = Constants.gnomePhrases;
			}
			else
			{
				if(Constants.iapPhrases.Count < 1)
					RefillIAP ();

			    stringArrayToUse = Constants.iapPhrases;
			}

			// The integer overload excludes the upper bound, so rand is a valid index into the
			// non-empty pool. The cast below requires every entry to be a string.
			int rand = Random.Range(0, stringArrayToUse.Count);
			phrase = (string) stringArrayToUse[rand];

			// Removing the drawn entry from the shared list is what makes draws without
			// replacement carry over between loading screens.
			stringArrayToUse.RemoveAt(rand);
		}

		return phrase;

	}

	/// <summary>
	/// Appends 13 purchase-related lines to Constants.iapPhrases. Calling it on a list that still
	/// has entries would add duplicates.
	/// </summary>
	void RefillIAP()
	{
		ArrayList array = Constants.iapPhrases;
		
		array.Add("Have you got Unlimited Gliders? You need it cos you're bad.");
		array.Add("There are 12 different gliders to choose from. OK.");
		array.Add("Have you seen the pretty pink heart glider? Bit girlie for me.");
		array.Add("You can get a camo plane if you like things a bit 'army'");
		array.Add("Have you had a peep in the Glider Shop? Go treat yourself.");
		array.Add("I love having Unlimited Gliders...do you? Go to the Hot Shop.");
		array.Add("Have you seen the Stars and Stripes glider? Are you blind?");
		array.Add("Did you know you can unlock every level? Dumbo.");
		array.Add("You can skip a level if you're really that lazy");
		array.Add("Have you enjoyed using the Detonator in this game yet?");
		array.Add("If you buy the detonator, you can explode bombs as you choose!");
		array.Add("The Air Marshall extra gives you everything you could want");
		array.Add("The Hot Shop is not actually hot. But you should check it out.");
	}

	/// <summary>
	/// Appends 10 lines to Constants.moreGamesPhrases, with the same append-only behaviour.
	/// </summary>
	void RefillMorePhrases()
	{
		ArrayList array = Constants.moreGamesPhrases;

		array.Add("Have you played Paper Glider Bomber - even more bombs there!");
		array.Add("I wonder if you've played Paper Glider Para Drop? It's free!");
		array.Add("Have a play of the original free Paper Glider game. 5 million players!");
		array.Add("Paper Glider Crazy Copter has 100 levels of madness. And it's free.");
		array.Add("You should have a snoop at DallaVo's website. If you're bored.");
		array.Add("Did you know DallaVo also made Flick Football. Do you care?");
		array.Add("You would love Traffic Panic 3D. Try it for size.");
		array.Add("Those guys at DallaVo really are amazing. So handsome.");
		array.Add("You just must play Paper Glider Bomber. It's right up your street.");
		array.Add("If you like soccer, you'll love Flick Football Super Save.");
	}

	/// <summary>
	/// Appends 77 lines to Constants.gnomePhrases, the pool GetPhrase draws from most often.
	/// </summary>
	void RefillGnomePhrases()
	{
		ArrayList array = Constants.gnomePhrases;

		array.Add("What I have done to deserve this?\n Honestly, why me?");
		array.Add("Take me to the pleasure-gnome.\n Or don't.");
		array.Add("What happened to the idea of 'Gnome, sweet gnome.'");
		array.Add("You show me gnome mercy and I hate you for that.");
		array.Add("My favourite song is 'China in your Hand'");
		array.Add("This game is something to write Gnome about...");
		array.Add("Has a gnome ever been alone in Rome on the phone?");
		array.Add("Elf 'n' Safety - have you been consulted on this stupid game?");
		array.Add("Loading, shmoading. Come on, hurry up...");
		array.Add("You're really not very nice to me, are you?");
		array.Add("Any more of this and I'm going to go to pieces...");
		array.Add("This really is a smashing game.\nGet it...'smashing'!");
		array.Add("Every house needs a gnome in the garden. So classy.");
		array.Add("Some of the Moon levels will test your little brain.");
		array.Add("I bet you won't complete all the levels. Loser!");
		array.Add("What have I done to deserve this? Did I offend you?");
		array.Add("My fave film is Gnomeo and Juliet - it's sooooo me.");
		array.Add("Don't think that you're better than me OK. I'm a gnome.");
		array.Add("Don't you hate these loading screens. Apparently we need them.");
		array.Add("I auditioned for Titanic. Nearly got the main role. But didn't.");
		array.Add("Isn't it time you actually did some work?");
		array.Add("At least I'm not angry like those birds. Am I?");
		array.Add("I think we have a love/hate relationship.");
		array.Add("I'm being very tolerant with you. It won't last.");
		array.Add("Have you not got anything better to do with your life?");
		array.Add("It don't matter if you're black or white? Or green?");
		array.Add("Are you single? Would you like to go for a date?");
		array.Add("It's never too late to say you're sorry. So say it!");
		array.Add("She sells sea shells on the sea shore. So?");
		array.Add("That's it. I can't take any more of this punishment. ");
		array.Add("I'm going to be in a film called 'Gnome Alone???. Maybe.'");
		array.Add("I dare you to do well in the next level.");
		array.Add("Are you an under-achiever? I don't believe you.");
		array.Add("You never call any more. Even a text. Anything.");
		array.Add("My new show is called 'Gnomes got Talent'. They haven't.");
		array.Add("Can I kiss you? Just a little peck even?");
		array.Add("Are you this nasty to everyone you know?");
		array.Add("There's only so much of this abuse I can put up with?");
		array.Add("We used to be friends, where did it all go wrong?");
		array.Add("Is your finger getting sore yet?\n Just wondering.");
		array.Add("Did you pick your nose with that same finger?");
		array.Add("I'm a celebrity, get me out of this hell hole!");
		array.Add("Cowell once asked for my autograph.\n 'Nice trousers I said'.");
		array.Add("I'm being knighted by the Queen. Not really.");
		array.Add("Pinch and zoom baby...pinch and zoom.");
		array.Add("La-di-da...la-di-da...blah, blah, blah...");
		array.Add("Can I go fishing now?\n I feel like some nice sushi");
		array.Add("I would kill for a burger.\n With fries and a milkshake.");
		array.Add("I'm fed up with you. Bombing here, bombing there.");
		array.Add("Why can't you just leave me in peace. Not in pieces.");
		array.Add("We could have made a great team. But now...it's too late.");
		array.Add("I used to go out with Pippa Middleton? Nice girl.");
		array.Add("Piers asked to interview me. I told him to shove it.");
		array.Add("I need to speak to my attorney. This is beyond a joke.");
		array.Add("Will you stop sending me flowers? \nIt's becoming embarrassing.");
		array.Add("Do you remember the good old days when we were in love?");
		array.Add("Ooops, she did it again.\n When will she learn?");
		array.Add("When I saw her face, I'm a Belieber.");
		array.Add("Have I got the X-Factor? Did I make this game my own?");
		array.Add("Are you reading this?\n How many of these quotes are there I wonder?");
		array.Add("Read my lips.\n If they could move.\n Which they can't.");
		array.Add("I think you misunderstand me.\n Can we talk?");
		array.Add("Tick, tock, tick, tock, tick, tock.\n Get on with it.");
		array.Add("Have you not got some work to do? No? OK, carry on...");
		array.Add("You're not doing very well are you?\n OK, maybe you are.");
		array.Add("Is that the best you can do? Must try harder.");
		array.Add("If you like Gnomes,\n then stop trying to kill me!");
		array.Add("I was at the Royal Wedding.\n Did you not get an invitation?");
		array.Add("Red lorry, yellow lorry, red rorry, yerrow lorry, red lolly, lellow rorry.");
		array.Add("Stop! Just stop it OK. No more. Please, I beg you.");
		array.Add("If you tell your friends about me,\nI won't do the dirty on you...");
		array.Add("Did you know buying something removes the ads? You do now.");
		array.Add("Have you done all the achievements? I doubt it.");
		array.Add("You can follow me on Twitter\n @paperglider. Please don't.");
		array.Add("I'm on Facebook baby.\nfacebook.com/paperglider");
		array.Add("I'm glad you won't follow me on\nTwitter @paperglider");
		array.Add("I've got my own Facebook page.\nSo there.");

	}


}
