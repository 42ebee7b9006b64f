using System;
using System.Runtime.Serialization;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.XCut.SyleliaExceptions
{
    /// <summary>
    /// Not derived from SyleliaException, so catch blocks for SyleliaException do not catch it,
    /// but it uses the same ToString layout.
    /// </summary>
    [Serializable]
    public class SyleliaLoggingException : Exception
    {
        private EnumErrorCode myErrorCode;

        public SyleliaLoggingException(EnumErrorCode errorCode)
        {
            myErrorCode = errorCode;
        }

        public SyleliaLoggingException(string message, EnumErrorCode errorCode)
            : base(message)
        {
            myErrorCode = errorCode;
        }

        public SyleliaLoggingException(string message, Exception inner, EnumErrorCode errorCode)
            : base(message, inner)
        {
            myErrorCode = errorCode;
        }

        /// <summary>
        /// These Exceptions may get disposed of as a species. Also, some code may flush messages
        /// thus removing the obserer. Therefore, this allows persistance of the messsages
        /// the way the Exception is crafted when thrown.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SyleliaLoggingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info != null)
            {
                // Reads the key "myErrorCode", which differs from the "errorCode" key
                // SyleliaException uses, so the two serialized forms are not interchangeable.
                myErrorCode = (EnumErrorCode) System.Enum.Parse(typeof (EnumErrorCode), info.GetString("myErrorCode"));
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            if (info != null)
            {
                // Stored as the enum name, so renaming a member breaks deserialization of older
                // data.
                info.AddValue("myErrorCode", myErrorCode.ToString());
            }
        }

        public EnumErrorCode ErrorCode
        {
            get { return myErrorCode; }
        }

        public override string ToString()
        {
            // Reuses the base formatter, so the same byte cast and padded hex rules apply to this
            // code.
            return SyleliaException.GetToString(ErrorCode, base.ToString());
        }
    }
}
