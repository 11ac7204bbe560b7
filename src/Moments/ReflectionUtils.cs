/*
 * Lets code name a field of T with a lambda such as x => x.someField instead of a string, then
 * writes a value into that field on the wrapped instance after clamping it to the field's
 * MinAttribute or RangeAttribute. Each Constrain method chains the same three steps: GetFieldName
 * turns the lambda into a member name, GetField looks that name up on T, and GetAttribute reads
 * the bound from the field.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;

namespace Moments
{
    
    public class ReflectionUtils<T> where T : class, new()
    {
        readonly T _Instance;

        public ReflectionUtils(T instance) {
            _Instance = instance;
        }

        /// <summary>
        /// Only a body that is itself a member access works, e.g. x =&gt; x.count; anything else,
        /// such as x =&gt; x.count + 1, throws.
        /// </summary>
        public string GetFieldName<U>(Expression<Func<T, U>> fieldAccess)
        {
            MemberExpression memberExpression = fieldAccess.Body as MemberExpression;

            if (memberExpression != null) {
                return memberExpression.Member.Name;
            }

            throw new InvalidOperationException("field access must directly reference a field of '{0}'".Fmt(typeof(T)));
        }


        public FieldInfo GetField(string fieldName) {
            // Only non-public instance fields are searched, so the lambda must name a private or
            // protected field, not a public one or a property.
            return typeof(T).GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance);
        }


        public A GetAttribute<A>(FieldInfo field) where A : Attribute {
            return (A)Attribute.GetCustomAttribute(field, typeof(A));
        }


        /// <summary>
        /// The field must carry a MinAttribute, because its min value is read directly.
        /// </summary>
        public void ConstrainMin<U>(Expression<Func<T, U>> fieldAccess, float value) {
            var field = GetField(GetFieldName(fieldAccess));
            MinAttribute minAtt = GetAttribute<MinAttribute>(field);
            field.SetValue(_Instance, Mathf.Max(value, minAtt.min));
        }


        public void ConstrainMin<U>(Expression<Func<T, U>> fieldAccess, int value) {
            var field = GetField(GetFieldName(fieldAccess));
            MinAttribute minAtt = GetAttribute<MinAttribute>(field);
            field.SetValue(_Instance, (int)Mathf.Max(value, minAtt.min));
        }


        public void ConstrainRange<U>(Expression<Func<T, U>> fieldAccess, float value)
        {
            var field = GetField(GetFieldName(fieldAccess));
            RangeAttribute rangeAtt = GetAttribute<RangeAttribute>(field);
            // Example: with [Range(1, 10)] on the field, a value of 12 is stored as 10 and -3 is
            // stored as 1.
            field.SetValue(_Instance, Mathf.Clamp(value, rangeAtt.min, rangeAtt.max));
        }


        public void ConstrainRange<U>(Expression<Func<T, U>> fieldAccess, int value) {
            var field = GetField(GetFieldName(fieldAccess));
            RangeAttribute rangeAtt = GetAttribute<RangeAttribute>(field);
            field.SetValue(_Instance, (int)Mathf.Clamp(value, rangeAtt.min, rangeAtt.max));
        }
    }
}
