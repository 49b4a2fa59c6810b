namespace syvelin
{
    /**
    *    \enum EError
    *    \brief Tipos de error en la Eden
    *    \details Enumerado que contiene todos los tipos de errores usados en la Eden.<br>
    * Algunos de ellos no se usan, pero se listan para que los programadores esten al tanto.
    *    \ingroup Base
    */
    public enum EError
    {
        /// <summary>
        /// NoError is zero, so a default EError value means no error.
        /// </summary>
        NoError = 0,
        Warning = 1,
        Failed = 2,
        StdError = 3,
        Unknown = 4,
        InvalidPointer = 5,
        OutOfMemory = 6,
        InvalidArgument = 7,
        OutOfRange = 8,
        DivisionByZero = 9,
        SocketError = 10,
        NotImplemented = 11,//La funcionalidad no esta implementada
        Chk = 12,
        BadSize = 13,
        BadParam = 14,
        OK = NoError,
        Ok = NoError,
        None = NoError,
    }
}
