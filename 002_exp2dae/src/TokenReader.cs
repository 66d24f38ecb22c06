using System;
using System.Linq;
using System.IO;

namespace exp2dae
{
    /// <summary>
    /// Read a file, token by token. 
    /// </summary>
    internal class TokenReader : IDisposable
    {
        /// <summary>
        /// Construct a token reader with a defined set of delimeters.
        /// </summary>
        /// <param name="textReader"></param>
        /// <param name="delimeters"></param>
        public TokenReader(TextReader textReader, string delimeters, IFormatProvider converter)
        {
            // The reader is owned by this object and is disposed with it.
            _reader = textReader;
            _delimeters = delimeters;
            _nextToken = null;
            _converter = converter;
        }

        /// <summary>
        /// Removed any delimeters from the front of the stream
        /// </summary>
        public void ConsumeDelimeters()
        {
            // Each character of the delimiter string is a separate delimiter.
            int peek;
            //While there is still a character in the stream...
            while ((peek = _reader.Peek()) != -1)
            {
                //peek a character
                char peekedChar = (char)peek;
                //if the peeked character is not in the _delimeter string...
                if (!_delimeters.Contains(peekedChar.ToString()))
                {
                    //we are done, return.
                    return;
                }
                //else, use the character - dump it from the file
                _reader.Read();
            }
        }

        /// <summary>
        /// A new delimiter set applies only to later reads. A token already cached by Peek() keeps
        /// the split it was read with.
        /// </summary>
        public string Delimeters
        {
            get
            {
                return _delimeters;
            }
            set
            {
                _delimeters = value;
            }
        }

        /// <summary>
        /// Consume the next token. 
        /// Note that Next() and Peek() are separate in that they are talking about the file
        /// in two different ways: Next() is asking to consume, whereas Peek() is asking to
        /// look.
        /// </summary>
        /// <returns></returns>
        public string Next()
        {
            //If we have already peeked the next token, then we just need to return what we
            //peeked.
            if (_nextToken != null)
            {
                //start by storing the peeked token to out string
                string returnString = _nextToken;
                //now clear it out so we know that we don't have a peeked string cached
                _nextToken = null;
                //return the peeked string
                return returnString;
            }

            string newToken = null;

            // Skipping leading delimiters first means a token always starts at a non-delimiter.
            ConsumeDelimeters();

            int peek;
            //While there is still a character in the stream...
            while ((peek = _reader.Peek()) != -1)
            {
                //peek a character
                char peekedChar = (char)peek;
                //if the peeked character is in the _delimeter string...
                if (_delimeters.Contains(peekedChar.ToString()))
                {
                    //new token is done, return.
                    break;
                }
                //else, add the character onto the new string and pull it from the file.
                //add it to the new token
                newToken += peekedChar;
                //remove the character from the file - we're done peeking it
                _reader.Read();
            }
            // Null when only delimiters remain before end of stream, never an empty string.
            return newToken;
        }

        /// <summary>
        /// Get the next token and try to convert it to float. If we fail, return NaN.
        /// </summary>
        /// <returns></returns>
                public float NextFloat()
        {
            // NaN is returned both at end of stream and when the token cannot be parsed.
            float returnFloat = float.NaN;
            // Peeking first lets end of stream return NaN without consuming or parsing anything.
            if (Peek() != null)
            {
                // The token is consumed even if it then fails to parse.
                string tempString = Next();
                try
                {
                    if (_converter != null)
                    {
                        // The format provider decides the decimal separator. Without one, the
                        // current culture is used.
                        returnFloat = float.Parse(tempString, _converter);
                    }
                    else
                    {
                        returnFloat = float.Parse(tempString);
                    }
                }
                catch (FormatException e)
                {
                    string message = e.Message;
                }
                catch (ArgumentException e)
                {
                    string message = e.Message;
                }

            }

            return returnFloat;
        }

        /// <summary>
        /// Look at the next token. This hands the token in the _nextToken member
        /// variable and informs other functions such as Next() that this has happened,
        /// so that they need not read another token. This way, we don't keep reading forward
        /// in the file.
        /// </summary>
        /// <returns></returns>
        public string Peek()
        {
            //if no next token, get a new one.
            if (_nextToken == null)
            {
                // Repeated Peek() calls return the same cached token until Next() takes it. A null
                // token at end of stream is not cached, so the next call reads again.
                _nextToken = Next();
            }
            return _nextToken;
        }

        /// <summary>
        /// Dispose handling as described in MSDN
        /// http://msdn.microsoft.com/en-us/library/fs2xkftw(VS.80).aspx
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose() the finalizer does not run.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The wrapped reader is disposed only on an explicit Dispose(). On the
                    // finalizer path it may already be finalized.
                    _reader.Dispose();
                }
            }
            // The flag is set on both paths, so a second Dispose() does nothing.
            _disposed = true;
        }

        ~TokenReader()
        {
            Dispose(false);
        }

        /// <summary>
        /// The stream we are reading. Could be a file, thread, whatever.
        /// </summary>
        private TextReader _reader;

        private string _delimeters;

        private string _nextToken;

        private bool _disposed;

        private IFormatProvider _converter;
    }
}
