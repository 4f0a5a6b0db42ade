/*
 * Keeps one FileInfoEntity instance shared across the whole class.
 */
using DataType;
using System.Media;


namespace DataProcessing
{
    partial class FileProcessing
    {
         /// <summary>
         /// Static, so every use of the class shares this one object.
         /// </summary>
         private static FileInfoEntity sfInfo   = new FileInfoEntity();
    }


}
