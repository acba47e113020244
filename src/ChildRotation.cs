using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using IxlaVel.Gaming.Engine;

/// <summary>
/// Child rotation class is used for performing mentioned actions on to the rigth menu item
/// though rotating all the menu items.
/// </summary>
public class ChildRotation : MonoBehaviour
{
	// camera
	private Camera camGUI;
	
	// Rectangle
	private Rect rectButton;

	// title text
	private TextMesh titleText;
	
	// texture resource path
	private string textureName;
	
	// Regular texture
	private Texture textureRegular;
	
	// Seleceted texture
	private Texture textureSelected;

	// scale factor get calculatation
	private float scallFactor;
	
	// parent class reference
	private SuperRidesMenu parentData;
	
	// array of touch3D coordianates
	private Vector3[] touchPositions;
	
	// current active position for for performing all the activity on to that
	// menu item
	private int activeTouchPoistion;
	
	// Array of degree step by step
	private int[] degreeSteps;

	// use to scale menu item bsased on distance of menu item
	private bool isDistBaseSize;
	
	// distance of touch point
	private float distOfTPosition;
	
	// Current distance of touch point
	private float curDistOfTPosition;
	
	// is palay Sound
	private bool isPlaySound = true;

	// set once the arrival's action is sent; cleared with isPlaySound when the item leaves the slot
	private bool isActionSent;

	// if true than after selection of menu item send the data
	// if false after selection of menu item send action
	public bool IsSendData;

	// when this type of menu is excuated
	public MenuExecutation ExecutaionType;

	// text font
	public Font MenuFont;
	
	///Menu Name for Text Display
	public string MenuName = string.Empty;
	
	///Option Name for Text Display
	public string OptionName = string.Empty;
	
	///Image Name for Image Display
	public string ImageName = string.Empty;
	
	///Action for Message Passing
	public string Action = string.Empty;
	
	///Inner Text of the Menu
	public string InnerText = string.Empty;
	
	// Use this for initialization
	protected virtual void Start()
	{
		//  this for adding delegates
		GameEngine.DrawRects.Add(DrawRect);
		// ResetRect zeroes the tap area, and a zero-sized Rect never contains a point, so taps
		// miss this item until DrawRect1 computes its rect again.
		GameEngine.ResetRects.Add(ResetRect);

		// reg for notification
		NotificationCentre.Instance.AddObserver (this, "GetNewTouchPosition");
		
		// set inner text
		SetInnerText();
		
		// gui camera
		camGUI = GameObject.FindWithTag("GUICamera").camera;
		
		// Touch point is get through Notification centre
		GetNewTouchPosition();
		
		// array of degree step to step
		degreeSteps = parentData.DegreeSteps;
		
		// current active position for for performing all the activity on to that
		// menu item
		activeTouchPoistion = parentData.TouchPosition;
		
		// use to scale menu item bsased on distance of menu item
		isDistBaseSize = parentData.IsDistBaseSize;
		
		// distance of touch point
		distOfTPosition = Vector2.Distance (touchPositions[activeTouchPoistion],
		                                    touchPositions [activeTouchPoistion + 1]);
		
		// find child reference of title line textmesh
		titleText = GameObject.Find ("UIBackGround/TitleLine/MenuText").GetComponent<TextMesh> ();

		// Spaces are stripped from both parts. A MenuName of "Super Rides" and an OptionName of
		// "Red Kart" give "_Models/UI/SuperRides/Textures/uiTexRedKart", and the selected texture
		// adds "Selected" to that path.
		if( ImageName == string.Empty )
		{
			// actual texture name
			textureName = "_Models/UI/" + MenuName.Replace(" ",string.Empty) + "/Textures/uiTex"
				+ OptionName.Replace(" ",string.Empty);
		}
		else
		{
			// actual texture name
			textureName = "_Models/UI/" + MenuName.Replace(" ",string.Empty) + "/Textures/uiTex"
							+ ImageName.Replace(" ",string.Empty);
		}
		
		// load selected texture
		textureSelected = Resources.Load( textureName + "Selected" ) as Texture;

		
		// load regular texture
		textureRegular = Resources.Load( textureName ) as Texture;
	}

	// Update is called once per frame
	protected virtual void Update()
	{
		// menu iteam facing front
		this.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f) );
		
		// if menu item is touched
		if(rectButton.Contains(IxlaVelInput.TouchUp))
		{
			// play sound
			SFX.Instance.AudioPlaySFX (0);

			// if current position is active position
			// than after selecting activation time only perform actual execution
			if( Math.Round ( this.transform.position.x,  1) == Math.Round( touchPositions[activeTouchPoistion].x, 1)
			    && Math.Round ( this.transform.position.y,  1) == Math.Round( touchPositions[activeTouchPoistion].y, 1) )
			{
				// A tap on the item already in the slot acts only for SelectionTap or Both.
				// PitPoint items act when they arrive, in DrawRect1.
				if( ExecutaionType == MenuExecutation.SelectionTap || ExecutaionType == MenuExecutation.Both )
				{
					// if  send action
					if( IsSendData )
					{
						// send notification
						NotificationCentre.Instance.PostNotification(new Notification(this, Action,
						                                 new MenuEventArgs(OptionName, OptionName,
						                                                   MenuExecutation.SelectionTap)));
					}
					else
					{
						NotificationCentre.Instance.PostNotification(new Notification(this, 
					                                                           Action));
					}
				}
			}
			// if current position is not active position
			// and position is inside the 3D touch point than
			// send message and rotate the menu item
			else
			{
				for (int iCount = 0; iCount < touchPositions.Length; iCount++)
				{
					if( Math.Round ( this.transform.position.x, 1) == Math.Round( touchPositions[activeTouchPoistion].x, 1)
					    && Math.Round ( this.transform.position.y, 1) == Math.Round( touchPositions[activeTouchPoistion].y, 1)  )
					    continue;
					
					// Rounding to one decimal lets small float drift still match a slot. For
					// example, 1.04 and 0.96 both round to 1.0.
					if( Math.Round ( this.transform.position.x, 1) == Math.Round( touchPositions[iCount].x, 1)
					   && Math.Round ( this.transform.position.y, 1) == Math.Round( touchPositions[iCount].y, 1) )
					{
						// degreeSteps uses the same index as touchPositions, so it needs at least
						// as many entries. The parent turns by the step for the slot this item
						// sits in.
						this.transform.parent.gameObject.SendMessage("Rotate", degreeSteps[iCount]);
					}
				}
			}
		}
	}
	
	protected virtual void OnBecameVisible() 
	{
		StartCoroutine( "DrawRect" );
	}
	
	/// <summary>
	/// Resets the rect.
	/// </summary>
	protected virtual void ResetRect()
	{
		// Called through GameEngine.ResetRects.
		rectButton = new Rect(0, 0, 0, 0);
	}
	
	/// <summary>
	/// Scales the menu item on agains selected touch point position
	/// according to the distance from selected Position.
	/// </summary>
	protected virtual void ScaleMenuItem()
	{
		// currrent distance of touch point
		curDistOfTPosition = Vector2.Distance( touchPositions[activeTouchPoistion] , this.transform.position);
		
		// calculate scale factor
		if( isDistBaseSize )
		{
			// This is the share of the gap between the active slot and the next slot. Items one
			// gap away or farther are clamped to 1 and get the full shrink.
			scallFactor = Mathf.Clamp01( curDistOfTPosition / distOfTPosition );
			// With SelectedScale 1.2, RegularScale 0.8, a gap of 2 and a distance of 1, the factor
			// is 0.5 × 0.4 = 0.2, so the scale is 1.0.
			scallFactor *= Mathf.Abs( parentData.SelectedScale - parentData.RegularScale );
		}
		else
		{
			// Without distance sizing, every item off the slot gets RegularScale.
			scallFactor = ( parentData.SelectedScale - parentData.RegularScale );
		}
		
		// calculate current scale
		this.transform.localScale = new Vector3( parentData.SelectedScale - scallFactor,
		                                              parentData.SelectedScale - scallFactor,
		                                              parentData.SelectedScale - scallFactor );
	}

	///*<summary>
	/// Super rides menu delegate through Game Engine for drawing rect and updating the Touch Vector
	///</summary>*/
	private void DrawRect()
	{
		// Each call starts a new run of the coroutine.
		StartCoroutine(DrawRect1());
	}

	/*<summary>
		Coroutine to Draw the Rect of Super rides menu belt 				  
	</summary>*/
	protected virtual IEnumerator DrawRect1()
	{
		// While the parent is scaled to 0.8 or less, nothing here runs, so the rect keeps its last
		// value.
		if( this.transform.parent.localScale.x <= 0.8 )
		{
			yield break;
		}
		
		// The selected look shows only while the item rests in the active slot and no touch is
		// starting or ending.
		if (Math.Round (this.transform.position.x, 1) == Math.Round (touchPositions [activeTouchPoistion].x, 1)
		    && Math.Round (this.transform.position.y, 1) == Math.Round (touchPositions [activeTouchPoistion].y, 1)
		    && !IxlaVelInput.IsTouchDown && !IxlaVelInput.IsTouchUp)
		{
			// play selected texture
			this.transform.renderer.material.SetTexture ("_MainTex", textureSelected);
			this.transform.localScale = new Vector3(parentData.SelectedScale, parentData.SelectedScale, 
			                                        parentData.SelectedScale);

			// replace title text
			if( parentData.IsReplaceTitle )
			{
				// check for null warning
				if( titleText == null )
				{
					// The title is looked up again if it was lost. An object must exist at this
					// path.
					titleText = GameObject.Find ("UIBackGround/TitleLine/MenuText").GetComponent<TextMesh> ();
				}
				
				// replace regular text to selected text
				titleText.text = OptionName.ToUpper ();
			}

			// play sound
			if( isPlaySound )
			{
				// isPlaySound limits the sound to once per arrival. The else branch sets it to
				// true again when the item leaves the slot.
				SFX.Instance.AudioPlaySFX( 0 );
			}

			yield return StartCoroutine( GameEngine.Wait(0) );

			// after sound has been play for once than no more play the sound
			// unless the menu item touch the touch point basically touched the menu item
			
			isPlaySound = false;
		}
		else
		{
			// play regular texture
			this.transform.renderer.material.SetTexture ("_MainTex", textureRegular);

			// scale menu item acginst regfular size 
			ScaleMenuItem ();

			// who has been already center they reset the play sound values
			isPlaySound = true;
			isActionSent = false;
		}
		
		// The bounding rect is taken after a yield, so it uses the texture and scale set above.
		yield return new WaitForSeconds(0);
		rectButton = GameEngine.GetBoundingRect( this.transform, camGUI );
		
		// SelectionTap has no case here. Its action comes only from a tap in Update.
		switch (ExecutaionType) 
		{
			case MenuExecutation.PitPoint:
			case MenuExecutation.Both:
				// This check also requires no held press. isActionSent lets it pass once per
				// arrival, not on every later pass while the item stays in the slot.
				if( Math.Round ( this.transform.position.x,  1) == Math.Round( touchPositions[activeTouchPoistion].x, 1 )
				    && Math.Round ( this.transform.position.y,  1) == Math.Round( touchPositions[activeTouchPoistion].y, 1 )
				    && !IxlaVelInput.IsTouchPressed
			        && !IxlaVelInput.IsTouchDown
			        && !IxlaVelInput.IsTouchUp && !isPlaySound && !isActionSent )
				{
					isActionSent = true;
					// if  send action
					if( IsSendData )
					{
						// send notification
						NotificationCentre.Instance.PostNotification(new Notification(this, Action,
						                                                              	new MenuEventArgs(OptionName, OptionName, 
						                                                              	                  MenuExecutation.PitPoint)));
					}
					else
					{
						NotificationCentre.Instance.PostNotification(new Notification(this, 
					                                                           Action));
					}
				}
				break;
		}
	}

	/// <summary>
	/// During rotation a time when menu item crosses back side than do not rotate than change touch 
	/// point value and set new touch point base on the current flow of rotation
	/// </summary>
	protected virtual void GetNewTouchPosition()
	{
		// The parent is read again on each call, so the touch positions follow whatever array the
		// parent holds now.
		parentData = this.transform.parent.GetComponent<SuperRidesMenu>();
		
		// array of touch3D coordianates
		touchPositions = parentData.TouchPositions;
	}

	/// <summary>
	/// Sets the inner text.
	/// if there has been string towards inner text than
	/// set text mesh to
	/// menu name , with menu font and material
	/// </summary>
	public void SetInnerText()
	{
		if ( InnerText != string.Empty )
		{
			GetComponentInChildren<TextMesh>().text = InnerText;

			// ATTACH FONT
			GetComponentInChildren<TextMesh>().font = MenuFont;

			// Index 1 assumes at least two MeshRenderers in this hierarchy, with the text's
			// renderer second.
			GetComponentsInChildren<MeshRenderer>()[1].material = MenuFont.material;
		}
	}
}
