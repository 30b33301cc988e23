using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SLinq;

namespace CBS
{
	/// <summary>
	/// Opens the body customization panel on selection and either buys the selected body or
	/// restores its original type and design values.
	/// </summary>
	public class CBSRoot : MonoBehaviour 
	{
		//Has references to all CBS UI stuff
		//Moves UI elements in and out

		[SerializeField]
		private CoroutineSequenceElement sequenceOnOpen;
		[SerializeField]
		private CoroutineSequenceElement sequenceOnClose;

		[SerializeField]
		private GameObject[] hideWhenActive;
		[SerializeField]
		private GameObject[] hideWhenSunObjects;

		/// <summary>
		/// Compared against the new selection to tell opening, closing and switching to a moon
		/// apart.
		/// </summary>
		private SystemBodyData prevBodyData;
		private SystemBodyData newBodyDataSelection;

		// For selection that needs to be purchased. After apply both scan lead to the same data

		private string origBodyId;
		private Dictionary<string, float> origDesignData;

		/// <summary>
		/// True only for an unlocked selected body; a null selection gives false.
		/// </summary>
		private bool selectionPurchasable
		{
			get 
			{ 
				SystemBodyData b = SolarSystemBuilderSelection.selectedBody; 
				return b != null && (SystemBodyLibrary.GetBodyInfo(b.metaInfoId).Locked == false); 
			}
		}

		protected void Awake()
		{
			ShowContent(false);

			//All Authoring of CBS should happen after the Change is confirmed
			SolarSystemBuilderSelection.BodySelectionChanged += SelectionChanged;
		}

		protected void SelectionChanged(SystemBodyData body)
		{
			// Restarts the one-frame delay so several selection changes in one frame are handled
			// only once.
			StopCoroutine("DelayedSelectionChanged");
			newBodyDataSelection = body;
			StartCoroutine("DelayedSelectionChanged");
		}

		private IEnumerator DelayedSelectionChanged()
		{
			// This is done to avoid warnings about null refs in the onSelect.
			yield return null;

			// Only a move from a body to one of its moons takes a new snapshot; switching to other
			// bodies keeps the old one.
			if( prevBodyData != newBodyDataSelection )
			{
				if( newBodyDataSelection == null )
				{
					//Hide CBS
					HideCBS();
				}
				else if( prevBodyData == null )
				{
					//Show CBS
					ShowCBS();
				}
				else if( newBodyDataSelection.parentRing.Owner == prevBodyData) //Not null as covered in the past 
				{
					// Need to set the data
					origBodyId =  newBodyDataSelection.metaInfoId;
					// A copy, so edits to the live DesignValues do not change the snapshot
					// CancelChanges restores.
					origDesignData = new Dictionary<string, float>();

					foreach( KeyValuePair<string, float> item in  newBodyDataSelection.DesignValues )
					{
						origDesignData[item.Key] = item.Value;
					}
				}

				prevBodyData = newBodyDataSelection;
			}
		}
		
		private void ShowCBS()
		{
			// Need to set the data
			origBodyId =  newBodyDataSelection.metaInfoId;
			origDesignData = new Dictionary<string, float>();

			foreach( KeyValuePair<string, float> item in  newBodyDataSelection.DesignValues )
			{
				origDesignData[item.Key] = item.Value;
			}

			// Orbits are stopped while the panel is open and restarted in HideCBS.
			Hub.SolarSystem.DesignerManager.StopOrbits = true;

			if(sequenceOnOpen != null)
			{
				ShowContent(true);
				sequenceOnOpen.Run();
			}
		}

		private void HideCBS()
		{
			Hub.SolarSystem.DesignerManager.StopOrbits = false;

			if(sequenceOnClose != null)
			{
				// Content is hidden only after the close sequence has finished, so its animation
				// stays visible.
				StartCoroutine("CloseCBSSequence");
			}
		}

		private IEnumerator CloseCBSSequence()
		{
			yield return sequenceOnClose.Run();
			ShowContent(false);
		}

		private void ShowContent(bool display)
		{
			// Sun-only parts are hidden by the current selection, whether the panel is opening or
			// closing.
			bool isSun = SolarSystemBuilderSelection.selectedBody != null && SolarSystemBuilderSelection.selectedBody.metaInfo.type == SystemBodyLibrary.Type.Sun;
			for(int i = 0; i < hideWhenSunObjects.Length; i++)
			{
				hideWhenSunObjects[i].SetActive(!isSun);
			}

			for(int i = 0; i < hideWhenActive.Length; i++)
			{
				hideWhenActive[i].SetActive(!display);
			}

			// Every child of this object follows the panel's visibility.
			for(int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(display);
			}
		}

		public void ApplyChanges()
		{
			// Set the body - deduct currency
			if( selectionPurchasable == true && Hub.Resources.CanBuyUpgrade(SolarSystemBuilderSelection.selectedBody.metaInfo.cost))
			{
				Hub.Resources.BuyUpgrade( SolarSystemBuilderSelection.selectedBody.metaInfo.cost ); // Spend
				Hub.SolarSystem.DesignerManager.Bought( SolarSystemBuilderSelection.selectedBody );

				// Kept in step with the body just bought before selection moves on.
				newBodyDataSelection  = SolarSystemBuilderSelection.selectedBody;

				UnSelect();
			}
			else if( SolarSystemBuilderSelection.selectedBody.metaInfo.type == SystemBodyLibrary.Type.Sun) //Only sun wont need to be purchased - or blackhole
			{
				UnSelect();
			}
			else
			{
				Debug.Log( "Unable to purchase locked body", this);
			}
		}

		public void CancelChanges()
		{
			// Reset the body
			if( SolarSystemBuilderSelection.selectedBody.metaInfo.type != SystemBodyLibrary.Type.Sun )
			{
				// The Sun's body type is never replaced; only its design values are restored.
				Hub.SolarSystem.Spawner.ReplaceBody( SolarSystemBuilderSelection.selectedBody, SystemBodyLibrary.GetBodyInfo(origBodyId));
			}

			// Reset the design values
			SolarSystemBuilderSelection.selectedBody.DesignValues = origDesignData;

			// Need to reset the colors - easiest by reloading the CBC init()
			SystemBody body = Hub.SolarSystem.DesignerManager.GetSystemBody( SolarSystemBuilderSelection.selectedBody );
			body.GetComponentInChildren<CBCustomizer>().Init( SolarSystemBuilderSelection.selectedBody.DesignValues );

			UnSelect();
		}

		private void UnSelect()
		{
			// Moves selection to the first moon ring, to the parent ring of a moon, or clears it.
			if( SolarSystemBuilderSelection.SelectionHasMoons == true )
			{
				SolarSystemBuilderSelection.Select( SolarSystemBuilderSelection.selectedBody.rings.First() );
			}
			else if( SolarSystemBuilderSelection.IsMoonSelected == true )
			{
				SolarSystemBuilderSelection.Select( SolarSystemBuilderSelection.selectedBody.parentRing );
			}
			else
			{
				SolarSystemBuilderSelection.Unselect();
			}
		}
	}

}
