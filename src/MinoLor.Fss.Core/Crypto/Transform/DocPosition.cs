namespace MinoLor.Fss.Core.Crypto.Transform
{
    /// <summary>
    /// Определяет положение узла в документе xml относительно корневого узла
    /// </summary>
    internal enum DocPosition
    {
        /// <summary>
        /// Перед корневым узлом
        /// </summary>
        BeforeRootElement,
        /// <summary>
        /// В корневом узле
        /// </summary>
        InRootElement,
        /// <summary>
        /// После корневого узла
        /// </summary>
        AfterRootElement
    }
}
