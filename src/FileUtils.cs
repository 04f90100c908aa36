/*
 * Copies folder trees file by file, overwriting existing targets, and empties folders recursively.
 * copyDirectory creates both roots when they are absent and copies the top-level files through
 * copyFile. It then recurses into each subfolder, building each target path by joining with a
 * backslash.
 */
using System;
using System.IO;
using UnityEngine;

public class FileUtils {
    /// <summary>
    /// Receives the target path of each file. copyFile copies a file only when the callback returns
    /// true, and copies every file when no callback is given.
    /// </summary>
    public delegate bool SkipCopyFile( string szFileName );
    // 拷贝文件
    public static void copyFile( string sourceDirectory, string destDirectory, SkipCopyFile skipCopyFile = null ) {
        string [] files = Directory.GetFiles( sourceDirectory );
        foreach ( string file in files ) {
            // Strips the source folder and its separator to leave the bare name: with source
            // "src", "src\b.txt" gives "b.txt".
            string pFileName = file.Substring( sourceDirectory.Length+1 );
            string destPath = destDirectory + "\\" + pFileName;
            if ( skipCopyFile != null && skipCopyFile( destPath ) == false ) {
                continue;
            }
            if ( File.Exists( destPath ) ) {
                File.Copy( file, destPath, true );
            } else {
                File.Copy( file, destPath );
            }
        }
    }

    // 拷贝文章夹
    public static void copyDirectory( string sourceDirectory, string destDirectory, SkipCopyFile skipCopyFile = null ) {
        if ( !Directory.Exists( sourceDirectory ) ) {
            Directory.CreateDirectory( sourceDirectory );
        }
        if ( !Directory.Exists( destDirectory ) ) {
            Directory.CreateDirectory( destDirectory );
        }
        copyFile( sourceDirectory, destDirectory, skipCopyFile );
        string [] directories = Directory.GetDirectories( sourceDirectory );
        foreach ( string directorie in directories ) {
            string pFileName = directorie.Substring( sourceDirectory.Length+1 );
            string destPath = destDirectory + "\\" + pFileName;
            copyDirectory( directorie, destPath, skipCopyFile );
        }
    }

    // 清空文件夹
    public static void CleanFolder( string dir ) {
        foreach ( string d in Directory.GetFileSystemEntries( dir ) ) {
            if ( File.Exists( d ) ) {
                FileInfo fi = new FileInfo( d );
                // Clears the read-only attribute first, since File.Delete throws on read-only
                // files.
                if ( fi.Attributes.ToString().IndexOf( "ReadOnly" ) != -1 )
                    fi.Attributes = FileAttributes.Normal;
                File.Delete( d );
            } else {
                DirectoryInfo d1 = new DirectoryInfo( d );
                // Subfolders are emptied first because Directory.Delete without the recursive flag
                // fails on a folder that is not empty.
                if ( d1.GetFileSystemInfos().Length != 0 ) {
                    CleanFolder( d1.FullName );////递归删除子文件夹
                }
                Directory.Delete( d );
            }
        }
    }
}
