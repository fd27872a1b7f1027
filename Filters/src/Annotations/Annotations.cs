/*
 * Declares attributes that carry metadata about methods, parameters, properties and types, plus
 * two [Flags] enums that describe kinds of implicit use. The attributes hold values but run no
 * logic. AttributeUsage on each limits where it may be placed, and several of their own properties
 * are marked [UsedImplicitly] from this same file.
 */
using System;

namespace Filters.Annotations
{
	/// <summary>
	/// Placeable on methods and parameters. AllowMultiple is left at its default of false, so a
	/// target takes at most one.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
	public sealed class AspMvcActionAttribute : Attribute
	{
		private string anonymousProperty;

		[UsedImplicitly]
		public string AnonymousProperty
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// Not sealed, unlike its neighbours, so AspMvcAreaAttribute can derive from it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public class PathReferenceAttribute : Attribute
	{
		private string basePath;

		[UsedImplicitly]
		public string BasePath
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// Inherits BasePath from PathReferenceAttribute, so an instance exposes both BasePath and
	/// AnonymousProperty.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcAreaAttribute : PathReferenceAttribute
	{
		private string anonymousProperty;

		[UsedImplicitly]
		public string AnonymousProperty
		{
			get;
			private set;
		}
	}

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
	public sealed class AspMvcControllerAttribute : Attribute
	{
		private string anonymousProperty;

		[UsedImplicitly]
		public string AnonymousProperty
		{
			get;
			private set;
		}
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcMasterAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcModelTypeAttribute : Attribute
	{
	}

	/// <summary>
	/// AllowMultiple lets a class list several required base types, one per attribute instance. The
	/// class applies BaseTypeRequired to itself, which limits its own use to attribute classes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	[BaseTypeRequired(typeof(Attribute))]
	public sealed class BaseTypeRequiredAttribute : Attribute
	{
		private Type[] baseTypes;

		public BaseTypeRequiredAttribute(Type baseType)
		{
			// Wraps the one argument in a single-element array, so BaseTypes built here always has
			// length 1; a null argument is stored as a null element.
			BaseTypes = new[] { baseType };
		}

		public Type[] BaseTypes
		{
			get;
			private set;
		}
	}

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
	public sealed class CanBeNullAttribute : Attribute
	{
	}

	/// <summary>
	/// AllowMultiple lets one method carry several of these annotations.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
	public sealed class ContractAnnotationAttribute : Attribute
	{
		private string fdt;

		private bool forceFullStates;

		public string FDT
		{
			get;
			private set;
		}

		public bool ForceFullStates
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// AttributeTargets.All permits placing it on any kind of declaration, but only once per
	/// target.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class LocalizationRequiredAttribute : Attribute
	{
		private bool required;

		[UsedImplicitly]
		public bool Required
		{
			get;
			private set;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class MeansImplicitUseAttribute : Attribute
	{
		private ImplicitUseTargetFlags targetFlags;

		private ImplicitUseKindFlags useKindFlags;

		[UsedImplicitly]
		public ImplicitUseTargetFlags TargetFlags
		{
			get;
			private set;
		}

		[UsedImplicitly]
		public ImplicitUseKindFlags UseKindFlags
		{
			get;
			private set;
		}
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
	{
		private string parameterName;

		[UsedImplicitly]
		public string ParameterName
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// No AttributeUsage is given, so the default of all targets applies. It carries
	/// MeansImplicitUse, whose usage admits only classes.
	/// </summary>
	[MeansImplicitUse]
	public sealed class PublicAPIAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public sealed class StringFormatMethodAttribute : Attribute
	{
		private string formatParameterName;

		[UsedImplicitly]
		public string FormatParameterName
		{
			get;
			private set;
		}
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class UsedImplicitlyAttribute : Attribute
	{
		private ImplicitUseTargetFlags targetFlags;

		private ImplicitUseKindFlags useKindFlags;

		[UsedImplicitly]
		public ImplicitUseTargetFlags TargetFlags
		{
			get;
			private set;
		}

		[UsedImplicitly]
		public ImplicitUseKindFlags UseKindFlags
		{
			get;
			private set;
		}
	}

	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		/// Default combines Access, Assign and InstantiatedWithFixedConstructorSignature: 1 | 2 | 4
		/// = 7. InstantiatedNoFixedConstructorSignature (8) is left out.
		/// </summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
		Access = 1,
		Assign = 2,
		InstantiatedWithFixedConstructorSignature = 4,
		InstantiatedNoFixedConstructorSignature = 8
	}

	[Flags]
	public enum ImplicitUseTargetFlags
	{
		/// <summary>
		/// Default equals Itself (1). WithMembers is 1 | 2 = 3, combining the Itself and Members
		/// bits.
		/// </summary>
		Default = Itself,
		Itself = 1,
		Members = 2,
		WithMembers = Itself | Members
	}
}
