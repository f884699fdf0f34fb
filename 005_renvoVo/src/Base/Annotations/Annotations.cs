// ReSharper disable InheritdocConsiderUsage

#pragma warning disable 1591

namespace renvoVo.Base.Annotations
{
  #region ASP.NET

  /// <summary>
  /// ASP.NET MVC attribute. Indicates that a parameter is an MVC display template.
  /// When applied to a parameter of an attribute,
  /// indicates that this parameter is an MVC display template.
  /// </summary>
  /// <remarks>
  /// Use this attribute for custom wrappers similar to
  /// <c>System.ComponentModel.DataAnnotations.UIHintAttribute(System.String)</c>.
  /// </remarks>

  [System.AttributeUsage(System.AttributeTargets.Parameter)]
  public sealed class AspMvcDisplayTemplateAttribute : System.Attribute
  {
    /// <summary>
    /// Parameterless and empty, so the attribute carries no data and its presence on a parameter is
    /// the whole signal. AttributeUsage leaves AllowMultiple at false, so it can be applied at most
    /// once per parameter.
    /// </summary>
    public AspMvcDisplayTemplateAttribute() { }
  }

  /// <summary>
  /// ASP.NET MVC attribute. Indicates that a parameter is an MVC editor template.
  /// When applied to a parameter of an attribute,
  /// indicates that this parameter is an MVC editor template.
  /// </summary>
  /// <remarks>
  /// Use this attribute for custom wrappers similar to
  /// <c>System.ComponentModel.DataAnnotations.UIHintAttribute(System.String)</c>.
  /// </remarks>

  [System.AttributeUsage(System.AttributeTargets.Parameter)]
  public sealed class AspMvcEditorTemplateAttribute : System.Attribute
  {
    /// <summary>
    /// Like the display-template attribute, it only marks a parameter and stores nothing. Reading
    /// it back takes reflection, for example GetCustomAttributes on the ParameterInfo.
    /// </summary>
    public AspMvcEditorTemplateAttribute() { }
  }

  /// <summary>
  /// ASP.NET MVC attribute. Indicates that a parameter is an MVC template.
  /// When applied to a parameter of an attribute,
  /// indicates that this parameter is an MVC template.
  /// </summary>
  /// <remarks>
  /// Use this attribute for custom wrappers similar to
  /// <c>System.ComponentModel.DataAnnotations.UIHintAttribute(System.String)</c>.
  /// </remarks>

  [System.AttributeUsage(System.AttributeTargets.Parameter)]
  public sealed class AspMvcTemplateAttribute : System.Attribute
  {
    /// <summary>
    /// A pure marker with no fields and no state, and nothing checks that the marked parameter
    /// really names a template.
    /// </summary>
    public AspMvcTemplateAttribute() { }
  }

  /// <summary>
  /// ASP.NET MVC attribute. Indicates that a method or parameter refers to an MVC view.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter)]
  public sealed class AspMvcViewAttribute : System.Attribute
  {
    /// <summary>
    /// Both methods and parameters may carry this marker, and the compiler rejects it on any other
    /// kind of member because of the AttributeUsage above.
    /// </summary>
    public AspMvcViewAttribute() { }
  }

  /// <summary>
  /// Allowed on properties and parameters only, with AllowMultiple left at its default of false.
  /// </summary>
  [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Parameter)]
  public sealed class AspMvcActionSelectorAttribute : System.Attribute
  {
    /// <summary>
    /// The constructor is empty, so the attribute is written without arguments.
    /// </summary>
    public AspMvcActionSelectorAttribute() { }
  }

  /// <summary>
  /// Limited to methods and parameters, the same targets as the view attribute above.
  /// </summary>
  [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter)]
  public sealed class RazorSectionAttribute : System.Attribute
  {
    public RazorSectionAttribute() { }
  }

  #endregion

  #region Collections, LINQ and code analysis

  /// <summary>
  /// Indicates that the value of the marked element could never be <c>null</c>.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.All)]
  public sealed class NotNullAttribute : System.Attribute { }

  /// <summary>
  /// Indicates that the method is used to notify that some property value changed.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Method)]
  public sealed class NotifyPropertyChangedInvocatorAttribute : System.Attribute
  {
    public NotifyPropertyChangedInvocatorAttribute() { }

    public NotifyPropertyChangedInvocatorAttribute(string parameterName)
    {
      ParameterName = parameterName;
    }

    public string ParameterName { get; private set; }
  }

  /// <summary>
  /// A method-only attribute whose single piece of data is the CollectionAccessType given at
  /// construction.
  /// </summary>
  [System.AttributeUsage(System.AttributeTargets.Method)]
  public sealed class CollectionAccessAttribute : System.Attribute
  {
    /// <summary>
    /// Attribute arguments must be compile-time constants, so the access type is passed as a named
    /// enum constant where the attribute is applied.
    /// </summary>
    public CollectionAccessAttribute(CollectionAccessType collectionAccessType)
    {
      CollectionAccessType = collectionAccessType;
    }

    /// <summary>
    /// The setter is private, so the value is fixed once the constructor runs, and code using
    /// reflection can read it but not change it through this property.
    /// </summary>
    public CollectionAccessType CollectionAccessType { get; private set; }
  }

  /// <summary>
  /// Indicates that the marked method is assertion method, i.e. it halts the control
  /// flow if the condition was not satisfied.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Method)]
  public sealed class AssertionMethodAttribute : System.Attribute
  {
    /// <summary>
    /// Marks a method but stores nothing; which parameter holds the condition is shown separately
    /// with AssertionConditionAttribute.
    /// </summary>
    public AssertionMethodAttribute() { }
  }

  /// <summary>
  /// Indicates that the marked parameter is an assertion condition. The method is
  /// conditionally stops the control flow if the condition was not satisfied.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Parameter)]
  public sealed class AssertionConditionAttribute : System.Attribute
  {
    /// <summary>
    /// Records how the marked parameter is to be read as a condition, and takes the value as given
    /// with no validation.
    /// </summary>
    public AssertionConditionAttribute(AssertionConditionType conditionType)
    {
      ConditionType = conditionType;
    }

    /// <summary>
    /// Set only by the constructor.
    /// </summary>
    public AssertionConditionType ConditionType { get; private set; }
  }

  /// <summary>
  /// [ContractAnnotation] annotation for a method.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Method)]
  [System.Obsolete("Use [ContractAnnotation('=> halt')] instead")]
  public sealed class TerminatesProgramAttribute : System.Attribute
  {
    /// <summary>
    /// Because it is marked Obsolete, every use produces a compiler warning that points to the
    /// contract-annotation form, yet it still compiles and stores nothing.
    /// </summary>
    public TerminatesProgramAttribute() { }
  }

  /// <summary>
  /// Indicates that the marked method does not declare IQueryable parameters/return values,
  /// but uses tunnel to LINQ to SQL or alike.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Method)]
  public sealed class LinqTunnelAttribute : System.Attribute
  {
    /// <summary>
    /// A method-only marker that holds no data.
    /// </summary>
    public LinqTunnelAttribute() { }
  }

  /// <summary>
  /// Indicates that the method will not execute the enumeration of the enumerable argument.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Parameter)]
  public sealed class NoEnumerationAttribute : System.Attribute
  {
    /// <summary>
    /// A parameter-only marker that holds no data. It changes nothing at run time, including
    /// whether the marked enumerable gets enumerated.
    /// </summary>
    public NoEnumerationAttribute() { }
  }

  #endregion

  #region Regular expressions

  /// <summary>
  /// Indicates that a marked parameter is a regular expression pattern
  /// </summary>
  /// <remarks>
  /// This attribute is intended to mark general purpose
  /// regular expression pattern parameters so a tool could highlight
  /// regex patterns passed to those methods
  /// </remarks>

  [System.AttributeUsage(System.AttributeTargets.Parameter)]
  public sealed class RegexPatternAttribute : System.Attribute
  {
    /// <summary>
    /// Marks parameters whose string value is a regex pattern; the attribute itself neither
    /// compiles nor checks that pattern.
    /// </summary>
    public RegexPatternAttribute() { }
  }

  #endregion

  #region XAML

  /// <summary>
  /// Applies to classes only, and at most once per class.
  /// </summary>
  [System.AttributeUsage(System.AttributeTargets.Class)]
  public sealed class XamlItemsControlAttribute : System.Attribute
  {
    public XamlItemsControlAttribute() { }
  }

  /// <summary>
  /// Applies to properties only.
  /// </summary>
  [System.AttributeUsage(System.AttributeTargets.Property)]
  public sealed class XamlItemBindingOfItemsControlAttribute : System.Attribute
  {
    public XamlItemBindingOfItemsControlAttribute() { }
  }

  /// <summary>
  /// Indicates that the marked type is custom ASP component that can contain
  /// child content.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
  public sealed class AspChildControlTypeAttribute : System.Attribute
  {
    /// <summary>
    /// AllowMultiple is true above, so a class can carry several of these, one for each pair of tag
    /// name and control type. The type argument must be a typeof expression, because attribute
    /// arguments must be constant.
    /// </summary>
    public AspChildControlTypeAttribute(string tagName, System.Type controlType)
    {
      TagName = tagName;
      ControlType = controlType;
    }

    /// <summary>
    /// Both values become read-only after construction and are stored as given, so either one can
    /// be null.
    /// </summary>
    public string TagName { get; private set; }
    public System.Type ControlType { get; private set; }
  }

  /// <summary>
  /// Indicates that the marked method is a data field resolver within an ASP component.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Property)]
  public sealed class AspDataFieldAttribute : System.Attribute { }

  /// <summary>
  /// Indicates that the marked method is a data source resolver within an ASP component.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Property)]
  public sealed class AspDataFieldsAttribute : System.Attribute { }

  /// <summary>
  /// Indicates that the marked parameter is a method name string (a name of method
  /// in the current ASP context)
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Property)]
  public sealed class AspMethodPropertyAttribute : System.Attribute { }

  /// <summary>
  /// Repeatable on a class, with one instance for each required attribute name.
  /// </summary>
  [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
  public sealed class AspRequiredAttributeAttribute : System.Attribute
  {
    /// <summary>
    /// NotNull only documents the expectation: the constructor stores the argument as given and
    /// checks nothing.
    /// </summary>
    public AspRequiredAttributeAttribute([NotNull] string attribute)
    {
      Attribute = attribute;
    }

    public string Attribute { get; private set; }
  }

  /// <summary>
  /// Indicates that the marked parameter is a System.Type.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Property)]
  public sealed class AspTypePropertyAttribute : System.Attribute
  {
    /// <summary>
    /// This read-only flag is set through the only constructor, so every use must state it, for
    /// example [AspTypeProperty(true)].
    /// </summary>
    public bool CreateConstructorReferences { get; private set; }
    public AspTypePropertyAttribute(bool createConstructorReferences) { CreateConstructorReferences = createConstructorReferences; }
  }

  /// <summary>
  /// Targets the assembly and may repeat, so it is written as [assembly:
  /// RazorImportNamespace(...)], once per namespace.
  /// </summary>
  [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class RazorImportNamespaceAttribute : System.Attribute
  {
    public RazorImportNamespaceAttribute(string name) { Name = name; }
    /// <summary>
    /// Fixed at construction; a null name is stored unchanged.
    /// </summary>
    public string Name { get; private set; }
  }

  /// <summary>
  /// Indicates that the marked method can be used as Razor helper.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Method)]
  public sealed class RazorHelperCommonAttribute : System.Attribute { }

  /// <summary>
  /// Indicates that the marked property will be used as a Razor helper layout.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Property)]
  public sealed class RazorLayoutAttribute : System.Attribute { }

  /// <summary>
  /// Indicates that the marked method is used to write literal text in Razor markup.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Method)]
  public sealed class RazorWriteLiteralMethodAttribute : System.Attribute { }

  /// <summary>
  /// Indicates that the marked method is used to write text in Razor markup
  /// with automatic resource escaping.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Method)]
  public sealed class RazorWriteMethodAttribute : System.Attribute { }

  /// <summary>
  /// Indicates that the marked parameter represents a content, that 
  /// contains Razor markup.
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.Parameter)]
  public sealed class RazorWriteMethodParameterAttribute : System.Attribute { }

  /// <summary>
  /// Indicates that the member should stay NoReorder
  /// </summary>

  [System.AttributeUsage(System.AttributeTargets.All)]
  public sealed class NoReorder : System.Attribute { }

  #endregion
}
