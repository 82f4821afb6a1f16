/*
 * Stand-in for the Java side of Mono.Android: Java.Lang.Object as the plain base of every bound
 * type, Java strings and classes, Java.IO files and streams over System.IO, the default locale, and
 * the Android.Runtime pieces the code names.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class Extensions
    {
        /// <summary>
        /// A plain type test: there is no Java peer to convert.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return instance == null ? null : instance as TResult ?? throw new InvalidCastException($"{instance.GetType()} is not a {typeof(TResult)}");
        }
    }
}

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        public Object()
        {
        }

        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        /// <summary>
        /// Always zero here, because no object has a Java peer behind it, unlike Mono.Android,
        /// where a live object has a JNI handle.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;

        public Class Class => new Class(GetType());

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public interface ICharSequence : Android.Runtime.IJavaObject
    {
        int Length();
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value ?? "";
        }

        public int Length() => _value.Length;

        public override string ToString() => _value;
    }

    public sealed class Class : Object
    {
        public Class(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        public override string ToString() => "class " + Type.FullName;
    }

    public static class Integer
    {
        public static string ToHexString(int i) => ((uint)i).ToString("x");
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        public static Locale Default => new Locale();

        public string Language => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public File(File parent, string child)
        {
            Path = System.IO.Path.Combine(parent.Path, child);
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);

        public bool Delete()
        {
            // Only files are deleted here; Java's delete also removes an empty directory and
            // returns true.
            if (System.IO.File.Exists(Path))
            {
                System.IO.File.Delete(Path);
                return true;
            }
            return false;
        }

        public bool Mkdirs()
        {
            if (Directory.Exists(Path))
            {
                return false;
            }
            // A failure to create throws from Directory.CreateDirectory instead of returning false
            // as Java's mkdirs does.
            Directory.CreateDirectory(Path);
            return true;
        }

        public override string ToString() => Path;
    }

    /// <summary>
    /// A file stream with the Java-style Write(byte[]) calls.
    /// </summary>
    public class FileOutputStream : FileStream
    {
        public FileOutputStream(File file) : base(file.Path, FileMode.Create, FileAccess.Write)
        {
        }

        public void Write(byte[] buffer) => Write(buffer, 0, buffer.Length);

        public Task WriteAsync(byte[] buffer) => WriteAsync(buffer, 0, buffer.Length);
    }
}
