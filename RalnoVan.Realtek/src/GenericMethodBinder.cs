/*
 * Reflection Binder that picks members by exact type equality, with no conversion or widening, and
 * returns the first match in array order. With non-empty generic type arguments it considers only
 * generic method definitions, and SelectMethod closes each one with MakeGenericMethod before
 * checking the stored return type and the parameter types; otherwise only non-generic methods
 * qualify. BindToMethod and BindToField compare declared types with the runtime types of the
 * supplied values, SelectMethod and SelectProperty compare them with the requested types, and
 * ChangeType yields null when Convert.ChangeType cannot cast.
 */
using System;
using System.Reflection;
using System.Globalization;

#pragma warning disable 1591
sealed class GenericMethodBinder : Binder
{
    private Type _returnType;
    private Type[] _arguments;
    /// <summary>
    /// Set only by the two-argument constructor; a null or empty array leaves it false, so only
    /// non-generic methods can be chosen.
    /// </summary>
    private bool _isGenericMethodSearch;

    public GenericMethodBinder(Type returnType)
    {
        this._returnType = returnType;
    }

    public GenericMethodBinder(Type returnType, Type[] arguments)
    {
        this._returnType = returnType;
        this._arguments = arguments;
        this._isGenericMethodSearch = (arguments != null) && (arguments.Length > 0);
    }

    public override FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match, object value, CultureInfo culture)
    {
        for (int i = 0; i < match.Length; i++)
        {
            var fi = match[i];
            // A null value gives a null type, which no field type equals, so nothing binds; a
            // value of a derived type does not match either.
            if (fi.FieldType.Equals(value?.GetType()))
                return fi;
        }
        return null;
    }

    //used to bind methods
    public override MethodBase BindToMethod(BindingFlags bindingAttr, MethodBase[] match, ref object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] names, out object state)
    {
        state = null;
        for (int i = 0; (i < match.Length); i++)
        {
            var mi = match[i];
            if (this._isGenericMethodSearch != mi.IsGenericMethodDefinition)
                continue;

            var parameters = mi.GetParameters();
            // Arguments are neither converted nor reordered, and a null argument never matches, so
            // state stays null and ReorderArgumentArray has nothing to undo.
            if (!doTypesMatch(parameters, args))
                continue;

            return mi;
        }
        return null;
    }

    //used to convert values
    public override object ChangeType(object value, Type type, CultureInfo culture)
    {
        try
        {
            // The culture is not passed on; only InvalidCastException becomes null, while format
            // or overflow errors from the conversion still propagate.
            return System.Convert.ChangeType(value, type);
        }
        catch (InvalidCastException)
        {
            return null;
        }
    }

    public override void ReorderArgumentArray(ref object[] args, object state) { }

    public override MethodBase SelectMethod(BindingFlags bindingAttr, MethodBase[] match, Type[] types, ParameterModifier[] modifiers)
    {
        MethodBase selected = null;
        for (int i = 0; i < match.Length; i++)
        {
            var candidate = match[i];
            if (this._isGenericMethodSearch != candidate.IsGenericMethodDefinition)
                continue;
            // Example: with two stored type arguments, a method declared as M<T> is skipped before
            // MakeGenericMethod is tried.
            if (this._isGenericMethodSearch && (candidate.GetGenericArguments().Length != this._arguments.Length))
                continue;
            if (candidate is MethodInfo)
            {
                var mi = (MethodInfo)candidate;
                if (this._isGenericMethodSearch)
                {
                    try
                    {
                        // If the type arguments break the method's constraints, the exception
                        // skips this candidate; candidate is reassigned so the parameters are read
                        // from the closed method.
                        candidate = mi = mi.MakeGenericMethod(this._arguments);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
                // Constructors are not MethodInfo, so they skip this return-type check and are
                // matched on parameters alone.
                if (!mi.ReturnType.Equals(this._returnType))
                    continue;
            }
            var parameters = candidate.GetParameters();
            if (!doTypesMatch(parameters, types))
                continue;
            selected = candidate;
            break;
        }
        return selected;
    }

    public override PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match, Type returnType, Type[] indexes, ParameterModifier[] modifiers)
    {
        for (int i = 0; i < match.Length; i++)
        {
            var pi = match[i];
            // This compares against the returnType argument, not the stored _returnType, and needs
            // exact equality.
            if (!pi.PropertyType.Equals(returnType))
                continue;
            var parameters = pi.GetIndexParameters();
            if (!doTypesMatch(parameters, indexes))
                continue;
            return pi;
        }
        return null;
    }

    private bool doTypesMatch(ParameterInfo[] pis, object[] args)
    {
        int pisLen = pis.Length;
        int argLen = args.Length;
        // Equal lengths are checked first, which also keeps args[i] in range inside the loop.
        if (pisLen != argLen)
            return false;
        for (int i = 0; (i < pis.Length); i++)
        {
            if (!pis[i].ParameterType.Equals(args[i]?.GetType()))
                return false;
        }
        return true;
    }

    //Used to select properties
    private static bool doTypesMatch(ParameterInfo[] pis, Type[] args)
    {
        int pisLen = pis.Length;
        int argLen = args.Length;
        if (pisLen != argLen)
            return false;
        for (int i = 0; i < pis.Length; i++)
        {
            if (!pis[i].ParameterType.Equals(args[i]))
                return false;
        }
        return true;
    }
}
