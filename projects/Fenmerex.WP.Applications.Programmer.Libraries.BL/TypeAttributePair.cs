/*
 * Pairs a type with an attribute instance of the given attribute type. Only code in the same
 * assembly can construct one, and the private setters keep both values fixed afterwards.
 */
using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models {
    class TypeAttributePair<TAttribute> : ITypeAttributePair<TAttribute>
        where TAttribute : Attribute {

        internal TypeAttributePair(Type targetType, TAttribute attribute) {
            TargetType = targetType;
            Attribute = attribute;
        }

        private TAttribute _attribute;
        public TAttribute Attribute { get { return _attribute; } private set { _attribute = value; } }

        private Type _targetType;
        public Type TargetType { get { return _targetType; } private set { _targetType = value; } }
    }
}
