/*
 * Static helpers that pick which standby, breath and dressing clips play on the current model,
 * play a random music clip for it, and feed the playing clip's progress into morph targets. They
 * share state through static fields. annimaitonNames names the clip whose progress AnimatorForHave
 * pushes. oldannimaitonNames keeps the last name pushed, so a repeating breath clip is not tracked
 * again. animationCount counts AnimatorForStandby calls and triggers the dressing clips. Each clip
 * goes through StandbyAnimationFilePlay, which routes on bolPath.
 */
using UnityEngine;
using System;


public class AnimatorPlay :MonoBehaviour{
	
	public static string clothsMusic =string.Empty;
	
	public static Animation animationObj;
		
	public static int animationCount;
	
	public static string annimaitonNames = string.Empty;
 
	public static string oldannimaitonNames = string.Empty;
	
	public static float annimaitonTime;
	
	public static String layeNameanitmort = string.Empty;
	
	public static bool isClothsMusic = true;
	//standby
	public static void StandbyAnimationFilePlay(GameObject obj,string animatorNames,string wrapTypr,bool bolPath)
	{
		// Cleared on every call, so callers that want a clip tracked assign annimaitonNames after
		// this returns.
		annimaitonNames = string.Empty;
		// Nothing is played when the object is null or no standby path has been received.
		if(obj != null && ReceiveMessages.standbyPath != string.Empty)
		{
			// True loads the clip through the ReceiveMessages object with a ".unity3d" suffix;
			// false hands the bare name to PrefabObjectCreate.
			if(bolPath)
			{   
				ReceiveMessages Rm=(ReceiveMessages)GameObject.Find("ReceiveMessages").GetComponent("ReceiveMessages");
	            Rm.StandbyAnimationEvent(animatorNames+".unity3d",wrapTypr);
			}
			else
			{
			  PrefabObjectCreate.addAnnimatorForModel(animatorNames,wrapTypr);
			}
		}
	}
	
	/// <summary>
	/// Plays the T-pose clip once for the current model, going through PrefabObjectCreate.
	/// </summary>
	public static void AnimatorTposeEvent()
	{
		 string animatorNames = string.Empty;
		 if(CreateCloth.currentModle.name == "Female")
		 {
		   animatorNames = "Girl_Anim_Standby_Tpose";
		 }
		 else
		 {
		   animatorNames = "Man_Anim_Standby_Tpose";
		 }
		 string wrapTypr = "Once";
		 StandbyAnimationFilePlay(CreateCloth.currentModle,animatorNames,wrapTypr,false);
	}
	
	public static void AnimatorBreathEvent()
	{
		GameObject obj = CreateCloth.currentModle;
		if(obj != null)
		{
		  animationObj = (Animation)obj.GetComponent(typeof(Animation));
		  // Breath starts only when the model's Animation is idle, and it restarts the dressing
		  // cycle by zeroing animationCount.
		  if(animationObj != null && !animationObj.isPlaying)
		  {
			 animationCount = 0;
			 string animatorNames = string.Empty;
			 if(obj.name == "Female")
			 {
			   animatorNames = "Girl_Anim_Standby_Breath";
			 }
			 else
			 {
			   animatorNames = "Man_Anim_Standby_Breath";
			 }
			 string wrapTypr = "Loop";
			 StandbyAnimationFilePlay(CreateCloth.currentModle,animatorNames,wrapTypr,true);
			 annimaitonNames = animatorNames;
		  }
		}
	}
	// get a clothes back of music before player standby
	public static void AnimatorAndMusicForCloths(GameObject obj)
	{
		if(obj != null)
		{   
			System.Random ee = new System.Random();
            // Next(1,9) excludes 9, so n is 1 to 8.
            int n = ee.Next(1,9);
		    clothsMusic = obj.name+"_"+n;
			// A model named "Man" gets seven possible clips, with "Man_7" twice as likely; any
			// other name gets eight.
			if(clothsMusic == "Man_8")
			{
				clothsMusic = "Man_7";
			}
			MusicPlayer.MusicClip(clothsMusic,"Once");
			
		}
		
	}
	
	public static void AnimatorForStandby()
	{
		GameObject obj = CreateCloth.currentModle;
		if(obj != null)
		{
            // Counts every call with a model, even when it has no Animation component.
            animationCount ++;
		    animationObj = (Animation)obj.GetComponent(typeof(Animation));
			if(obj.name == "Female")
			{
				if(animationObj != null)
	            {	
					if(!animationObj.isPlaying)
					{
	                    StandbyAnimationFilePlay(obj,"Girl_Anim_Standby_Breath","Once",true);
				        annimaitonNames = "Girl_Anim_Standby_Breath";
						// If this breath clip was already pushed to the morphs last time, it is
						// not tracked again.
						if(oldannimaitonNames == annimaitonNames)
						{
							annimaitonNames = string.Empty;
						}
					}
					// Counts 300, 900 and 1500 queue coat, pants and shoes, and 1500 wraps to 0,
					// so the sequence repeats every 1500 calls.
					if(animationCount == 300)
				   {
						layeNameanitmort = "Girl_Anim_Dress_Coat";
				   }
				   if(animationCount == 900)
				   {
						layeNameanitmort = "Girl_Anim_Dress_Pants";
				   }
	                if(animationCount == 1500)
				    {
						layeNameanitmort = "Girl_Anim_Dress_Shoes";
					   animationCount = 0;
				   }  
		        }
			}
			else
			{
				 if(animationObj != null)
			    {
					if(!animationObj.isPlaying)
					{
	                   StandbyAnimationFilePlay(obj,"Man_Anim_Standby_Breath","Once",true);
				       annimaitonNames = "Man_Anim_Standby_Breath";
						if(oldannimaitonNames == annimaitonNames)
						{
							annimaitonNames = string.Empty;
						}
					}
					if(animationCount == 300)
				   {
						layeNameanitmort = "Man_Anim_Dress_Coat";
				    }
				   if(animationCount == 900)
				   {
						layeNameanitmort = "Man_Anim_Dress_Pants";
				   }
	               if(animationCount == 1500)
				   {
						layeNameanitmort = "Man_Anim_Dress_Shoes";
					   animationCount = 0;
				   }  
		        }
			}
			
			// The queued dressing clip plays once, becomes the tracked clip and is cleared.
			if(layeNameanitmort != string.Empty)
			{
			   StandbyAnimationFilePlay(obj,layeNameanitmort,"Once",true);
				   if(layeNameanitmort != "Man_Anim_Standby_Breath" && layeNameanitmort != "Girl_Anim_Standby_Breath")
				   {
					annimaitonNames = layeNameanitmort;
				   }
			   layeNameanitmort = string.Empty;
            }
				     
		}
	}
	
	public static void AnimatorForHave(MorphTargets Ms)
	{
	    if(CreateCloth.currentModle != null && GetMessages.isHaveModelAnniamtion)
		{
			Ms.SetMorphParamsZero();
			// Progress is pushed only while a clip name is tracked.
			if(!String.IsNullOrEmpty(annimaitonNames) && annimaitonNames != null)
			{   
				// Remembered so AnimatorForStandby can skip re-tracking the same breath clip.
				oldannimaitonNames = annimaitonNames;
				for(int i=0; i< CreateCloth.respawns.Length; i++)
	            {
	               GameObject headObj = CreateCloth.respawns[i].gameObject;
					if(headObj != null)
					{
	                    // Only the "B_head" and "G_head" objects are read for clip time.
	                    if(headObj.name == "B_head" || headObj.name == "G_head")
					    {
	                      animationObj = (Animation)headObj.GetComponent(typeof(Animation));
							if(animationObj.IsPlaying(annimaitonNames))
							{
	                          annimaitonTime = animationObj[annimaitonNames].normalizedTime;
							  // normalizedTime keeps growing across loops; only the fractional
							  // part is kept, e.g. 2.35 becomes 0.35.
							  annimaitonTime -= (float)System.Math.Floor(annimaitonTime);
	                          Ms.SetAttributeProgress(annimaitonNames,annimaitonTime);
					        }
					    }
					}
	            }
			}
		}
	}
}
