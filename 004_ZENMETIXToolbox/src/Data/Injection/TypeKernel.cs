/*
 * Builds object instances by reflection, with two optional helpers. A transformator maps the
 * requested type to the one actually built, and a create dispatcher may take over creation for the
 * types it handles. Create picks a constructor through GetConstructor and creates each of its
 * parameters by calling itself with the same transformator and dispatcher, so nested objects are
 * built before the object that needs them. Failures surface as CreateException, which names the
 * type that could not be built.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using ZENMETIX.Toolbox.Exceptions;

#pragma warning disable 1591

namespace ZENMETIX.Toolbox.Data.Injection {
	/// <summary>
	///   Create a simple type based instance.
	///   You may inject create and transformation dispatchers.
	///   The constructor marked with the injection attribute is chosen, otherwise the
	///   parameterless one; its parameters are created the same way
	/// </summary>
	public class TypeKernel {
		/// <summary>
		/// Records the type whose creation failed, so callers can tell which part of a nested build
		/// broke.
		/// </summary>
		public class CreateException : ChainedException {
			protected Type Type;

			public CreateException (string msg, Type failedType)
				: base(msg) {
				Type = failedType;
			}

			public Type FailedType {
				get { return Type; }
			}
		}

		readonly TypeCreateDispatcher mCreateDispatcher__;

		readonly TypeTransformator mTransformator__;

		public TypeKernel ()
			: this(null, null) {}

		public TypeKernel (TypeTransformator transformator)
			: this(transformator, null) {}

		public TypeKernel (TypeCreateDispatcher createDispatcher)
			: this(null, createDispatcher) {}

		public TypeKernel (TypeTransformator transformator, TypeCreateDispatcher createDispatcher) {
			mTransformator__ = transformator;
			mCreateDispatcher__ = createDispatcher;
		}

		public T Create<T> (params object[] additionalParameters) {
			return (T)Create (typeof (T), mTransformator__, mCreateDispatcher__, additionalParameters);
		}

		public object Create (Type wantedType, params object[] additionalParameters) {
			return Create (wantedType, mTransformator__, mCreateDispatcher__, additionalParameters);
		}

		/// <summary>
		/// Example: a transformator maps IB to B, and A has a marked constructor taking IB.
		/// Creating A first builds B through its parameterless constructor, then calls new A(b).
		/// </summary>
		public object Create (Type wantedType, TypeTransformator transformator, TypeCreateDispatcher createdispatcher, params object[] additionalParameters) {
			if (transformator != null)
				wantedType = transformator.ConcreteType (wantedType);

			if (createdispatcher != null && createdispatcher.Handles (wantedType))
				return createdispatcher.Create (wantedType, additionalParameters);

			// Extra arguments skip constructor selection; Activator picks the public constructor
			// that matches their runtime types.
			if (additionalParameters != null && additionalParameters.Length > 0)
				return Activator.CreateInstance (wantedType, additionalParameters);

			var wantedConstructor = GetConstructor (wantedType);
			if (wantedConstructor == null) {
				if (wantedType.IsAbstract)
					throw new CreateException ("Can't create abstract type: " + wantedType.FullName, wantedType);
				try {
					return wantedType.IsValueType ? Activator.CreateInstance (wantedType) : null;
				} catch (Exception) {
					throw new CreateException ("Can't create type: " + wantedType.FullName, wantedType);
				}
			}

			var wantedParams = wantedConstructor.GetParameters ();
			var lstParams = new List<object> ();
			// Parameters are created in declaration order and get no extra arguments, so each one
			// must be buildable by this method alone.
			foreach (var param in wantedParams) {
				try {
					lstParams.Add (Create (param.ParameterType, transformator, createdispatcher));
				} catch (Exception ex) {
					// The inner failure is chained so that the message names the outer type being
					// built.
					throw new CreateException ("Can't create type: " + wantedType.FullName + " , can't create construction params", wantedType).Chain (ex);
				}
			}
			return Activator.CreateInstance (wantedType, lstParams.ToArray ());
		}

		/// <summary>
		/// Only public instance constructors are considered. One carrying the injection attribute
		/// wins over the parameterless one, and if several are marked, the first one found is
		/// taken.
		/// </summary>
		protected ConstructorInfo GetConstructor (Type wType) {
			ConstructorInfo constructor = null;
			try {
				constructor = wType.GetConstructor (Type.EmptyTypes);
			} catch (Exception)
			{}

			foreach (var c in wType.GetConstructors ()) {
				if (HasInjectionAttr (c))
					return c;
			}
			return constructor;
		}

		protected bool HasInjectionAttr (ConstructorInfo constructor) {
			return constructor.GetCustomAttributes (typeof (InjectionAttribute), false).Length > 0;
		}
	}
}
