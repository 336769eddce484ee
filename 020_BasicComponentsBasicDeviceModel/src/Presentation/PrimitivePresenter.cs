using System;

namespace BasicComponents.BasicDeviceModel.Presentation
{
  /// <summary>
  /// Base class for primitive presenter implementations.
  /// </summary>
  public abstract class PrimitivePresenter : PresenterBase, IPrimitiveItemPresenter
  {
    /// <summary>
    /// The parameter is kept here typed as PrimitiveParameter, so the help and availability members
    /// can reach its primitive-only properties.
    /// </summary>
    protected PrimitivePresenter(Parameter.PrimitiveParameter parameterBase)
      : base(parameterBase)
    {
      ContinuousInputCheckValidator = null;
      _primitiveParameter = parameterBase;
      _deviceModelInfrastructure = parameterBase.DeviceModelInfrastructure;
    }

    /// <summary>
    /// Returns the type of editor to be used for the item.
    /// </summary>
    public abstract EditorType EditorType
    {
      get;
    }

    /// <summary>
    /// Returns the input validation regular expression such that embedded into a 
    /// .NET regular expression object the input value is returned in the "value" group.
    /// </summary>
    public abstract string GetInputValidationRegExp
    {
      get;
    }

    /// <summary>
    /// Returns a reporter for the underlying primitive item.
    /// If no such reporter is available the null value is returned.
    /// </summary>
    public abstract IPrimitiveItemReporter Reporter
    {
      get;
    }

    /// <summary>
    /// Tests the provided engineering value for validity.
    /// </summary>
    protected internal abstract ItemState TestEngineeringValue(string testValue);

    protected abstract string[] FormatAllValueRestrictions();
    
    protected abstract string FormatDefaultValue();

    protected abstract string FormatMaximumValue(bool ignoreConstraintsCheck);

    protected abstract string FormatMinimumValue(bool ignoreConstraintsCheck);

    /// <summary>
    /// Returns the current value as string representation.
    /// </summary>
    protected abstract string FormatValue();

    /// <summary>
    /// Returns the display value as string representation.
    /// </summary>
    protected abstract string FormatDisplayValue();

    /// <summary>
    /// Returns the current device replication value as string representation.
    /// </summary>
    protected abstract string FormatDeviceReplicationValue();

    protected abstract string FormatValueHelpText();

    protected abstract IDiscreteValue[] FormatValueRestrictions();

    /// <summary>
    /// Sets the specified value of the underlying parameter.
    /// The formatting of parameter value has to be approboriate.
    /// </summary>
    protected abstract void SetEngineeringValue(string engineeringValue);

    public System.Collections.ICollection AllowedDiscreteValuesUntyped
    {
      get
      {
        return FormatValueRestrictions();
      }
    }

    public string DefaultValue
    {
      get
      {
        return FormatDefaultValue();
      }
    }

    public override string GetHelpText(HelpScope helpScope)
    {
      string retVal = string.Empty;

      // Exceptions raised while formatting are swallowed, and the caller gets an empty string.
      // Scopes not listed here also return an empty string.
      try
      {
        switch (helpScope)
        {
          case HelpScope.ItemHelp:
            retVal = _primitiveParameter.Description;
            break;

          case HelpScope.ItemDefaultValueHelp:
            retVal = FormatHelpText();
            break;

          case HelpScope.ItemMinValueHelp:
            retVal = FormatHelpText();
            break;

          case HelpScope.ItemMaxValueHelp:
            retVal = FormatHelpText();
            break;

          case HelpScope.ItemValueHelp:
            retVal = FormatValueHelpText();
            break;

          case HelpScope.ItemValueHelp2:
            retVal = FormatValueHelpText2();
            break;
        }
      }
      catch (Exception)
      {
      }
      return retVal;
    }

    /// <summary>
    /// The interface MaxValue and MinValue pass false for ignoreConstraintsCheck. The protected
    /// properties pass true.
    /// </summary>
    string IPrimitiveItemPresenter.MaxValue
    {
      get
      {
        return FormatMaximumValue(false);
      }
    }

    protected string MaxValue
    {
      get
      {
        return FormatMaximumValue(true);
      }
    }

    string IPrimitiveItemPresenter.MinValue
    {
      get
      {
        return FormatMinimumValue(false);
      }
    }

    protected string MinValue
    {
      get
      {
        return FormatMinimumValue(true);
      }
    }

    public void SetValue(string value)
    {
      // Nothing is written while the state reports an input error. A pending validator with a bad
      // test value counts as that error. In every case the validator is dropped and listeners are
      // notified afterwards.
      if (State != ItemState.ActiveInvalid)
      {
        // Dereference value to remove leading and trailing whitespace
        System.Text.RegularExpressions.Group valueGroup = new System.Text.RegularExpressions.Regex(GetInputValidationRegExp).Match(value).Groups["value"];
        if (valueGroup.Success)
        {
          ContinuousInputCheckValidator = null;
          try
          {
            SetEngineeringValue(valueGroup.Value);
          }
          catch (Exception exception)
          {
            // On a write failure, a value change is signalled here and again below, so listeners
            // see two notifications.
            SignalValueChanged();
            _deviceModelInfrastructure.LoggingService.LogException(exception, GetType().FullName);
          }
        }
      }
      SignalValueChanged();
      ContinuousInputCheckValidator = null;
      SignalStatusChanged(State);
    }

    [System.Xml.Serialization.XmlIgnore()]
    public override ItemState State
    {
      get
      {
        // While the user is typing, the state reflects the pending test value instead of the
        // parameter.
        if (ContinuousInputCheckValidator != null)
        {
          return ContinuousInputCheckValidator.State();
        }
        return base.State;
      }
    }

    /// <summary>
    /// Validates the typed text without writing it. The validator persists until SetValue, Value or
    /// DisplayValue clears it.
    /// </summary>
    public void TrySetValue(string value)
    {
      if (ContinuousInputCheckValidator == null)
      {
        ContinuousInputCheckValidator = new ContinuousInputCheckValidator(this);
      }
      ContinuousInputCheckValidator.SetTestValueToCalculateState(value);
      SignalStatusChanged(State);
    }

    public string Value
    {
      get
      {
        // Reading the value ends continuous input checking, and the state falls back to the
        // parameter's state.
        if (ContinuousInputCheckValidator != null)
        {
          ContinuousInputCheckValidator = null;
          SignalStatusChanged(State);
        }
        return FormatValue();
      }
    }

    public string DisplayValue
    {
      get
      {
        if (ContinuousInputCheckValidator != null)
        {
          ContinuousInputCheckValidator = null;
          SignalStatusChanged(State);
        }
        return FormatDisplayValue();
      }
    }

    /// <summary>
    /// Returns the device replication value of the item.
    /// </summary>
    public string DeviceReplicationValue
    {
      get
      {
        return FormatDeviceReplicationValue();
      }
    }

    /// <summary>
    /// Used to dereference the continuous input check validator.
    /// </summary>
    protected IInputCheckValidator ContinuousInputCheckValidator
    {
      get;
      set;
    }

    protected string FormatHelpText()
    {
      string retText = string.Empty;
      string[] allValueRestrictions = FormatAllValueRestrictions();
      if (allValueRestrictions.Length != 0)
      {
        // A single empty restriction counts as none. Otherwise a header line is followed by the
        // restrictions separated by newlines, with no trailing newline. For example, ["a","b"]
        // gives "header\na\nb".
        if ((allValueRestrictions.Length == 1) && (string.IsNullOrEmpty(allValueRestrictions[0])))
        {
          retText = string.Empty;
        }
        else
        {
          string key = typeof(PrimitivePresenter).FullName + ".HelpTextHeader";
          string headerText = DeviceModelInfrastructure.LanguageService.GetText(key);
          retText += headerText + "\n";
          for (int i = 0; i < allValueRestrictions.Length; i++)
          {
            retText += allValueRestrictions[i];
            if (i < allValueRestrictions.Length - 1)
            {
              retText += "\n";
            }
          }
        }
      }
      return retText;
    }

    protected virtual string FormatValueHelpText2()
    {
      return string.Empty;
    }

    protected bool IsValueAvailable()
    {
      return _primitiveParameter.ValueAvailable;
    }

    protected bool IsDeviceReplicationValueAvailable()
    {
      return _primitiveParameter.DeviceReplicationValueAvailable;
    }

    private readonly IDeviceModelInfrastructure _deviceModelInfrastructure;

    private readonly Parameter.PrimitiveParameter _primitiveParameter;
  }

  public class ContinuousInputCheckValidator : IInputCheckValidator
  {
    public ContinuousInputCheckValidator(PrimitivePresenter presenter)
    {
      _presenter = presenter;
      _currentValue = string.Empty;
    }

    /// <summary>
    /// Will cause the State function to instantly calculate the state based on the
    /// usage of the provided test value. Calling this function will have no effect on
    /// the value of the parameter associated with the presenter.      
    /// </summary>
    public void SetTestValueToCalculateState(string value)
    {
      _currentValue = value;
    }

    /// <summary>
    /// Calculates the state based on the last test value, that was provided using
    /// the SetTestValueToCalculateState function. If no such function was called the
    /// state of the parameter is used to calculate the state.         
    /// </summary>
    public ItemState State()
    {
      // Text that fails the pattern is reported as ActiveInvalid without calling
      // TestEngineeringValue.
      ItemState retState = ItemState.ActiveInvalid;

      //regexp
      var validateValueGroup = new System.Text.RegularExpressions.Regex(_presenter.GetInputValidationRegExp).Match(_currentValue).Groups["value"];

      if (validateValueGroup.Success)
      {
        retState = _presenter.TestEngineeringValue(validateValueGroup.Value);
      }

      return retState;
    }

    /// <summary>
    /// Holds the last test value provided by the function SetTestValueToCalculateState
    /// </summary>
    private string _currentValue;
    /// <summary>
    /// Reference to the presenter that we will be performing this test for.
    /// </summary>
    private readonly PrimitivePresenter _presenter;
  }
}
