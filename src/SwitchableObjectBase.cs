/*
 * Base behaviour that finds a Switchable by name on another component through reflection and
 * forwards its changes to the subclass's OnChanged. Awake, OnEnable and Active all run the lookup,
 * but only until a Switchable is found, so the handler is subscribed once. Subscribing also calls
 * OnChanged with the current value, and OnDestroy unsubscribes.
 */
using System.Reflection;
using UnityEngine;

public abstract class SwitchableObjectBase : MonoBehaviour 
{
    public bool Active
    {
        get
        {
            if ( switchable == null )
            {
                FindSwitchableInLookup();
            }

            // Without a found Switchable, Active reads false.
            return switchable != null && switchable.Value;
        }
    }

    public string SwitchName
    {
        get { return switchableName; }
    }

    protected abstract void OnChanged( bool active );

    protected void Awake()
    {
        FindSwitchableInLookup();
    }

    protected void OnEnable()
    {
        FindSwitchableInLookup();
    }

    protected void OnDestroy()
    {
        if ( switchable != null )
        {
            switchable.Changed -= OnChanged;
        }
    }

    private void FindSwitchableInLookup()
    {
        if ( lookup != null && switchable == null )
        {
            // Tries a public property named switchableName first, then a public field; a value
            // that is not a Switchable makes the cast throw.
            PropertyInfo propInfo = lookup.GetType().GetProperty( switchableName );

            if ( propInfo != null )
            {
                switchable = (Switchable)propInfo.GetValue( lookup, null );
            }
            else
            {
                FieldInfo fieldInfo = lookup.GetType().GetField( switchableName );
                if ( fieldInfo != null )
                {
                    switchable = (Switchable)fieldInfo.GetValue( lookup );
                }
            }

            // If nothing was found, RegisterSwitchable does nothing and a later call retries.
            RegisterSwitchable();
        }
    }

    private void RegisterSwitchable()
    {
        if ( switchable != null )
        {
            switchable.Changed += OnChanged;
            // Passes the current value through the implicit bool conversion, so the subclass syncs
            // at once.
            OnChanged( switchable );
        }
    }
    
    [SerializeField]
    private MonoBehaviour lookup;
    
    [SerializeField]
    private string switchableName;
    
    private Switchable switchable;
}
