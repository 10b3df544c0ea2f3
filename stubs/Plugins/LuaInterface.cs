// Stand-in for the LuaInterface plugin (outside code), handed on to NLua: LuaState runs the scripts, and
// LuaFunction and LuaTable are NLua's own, so functions and tables pass between Lua and C# unchanged.
global using LuaFunction = NLua.LuaFunction;
global using LuaTable = NLua.LuaTable;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using NLua;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        private Lua m_Lua = new Lua();

        // Scripts reach the game's classes through the CLR package (import); strings pass as UTF-8.
        public LuaState()
        {
            m_Lua.State.Encoding = System.Text.Encoding.UTF8;
            m_Lua.LoadCLRPackage();
        }

        // Runs the chunk on the state's globals; LuaProxy passes no env.
        public object[] DoString(string chunk, string chunkName, LuaTable env)
        {
            return m_Lua.DoString(chunk, chunkName);
        }

        // The value at a dotted path, or null where a part of it is missing.
        private object GetPath(string fullPath)
        {
            string[] parts = fullPath.Split('.');
            object o = m_Lua[parts[0]];
            for (int i = 1; i < parts.Length && o != null; i++)
            {
                LuaTable t = o as LuaTable;
                o = t == null ? null : t[parts[i]];
            }
            return o;
        }

        public LuaFunction GetFunction(string fullPath)
        {
            return GetPath(fullPath) as LuaFunction;
        }

        public LuaTable GetTable(string fullPath)
        {
            return GetPath(fullPath) as LuaTable;
        }

        // The table's entries; null for a missing table.
        public ListDictionary GetTableDict(LuaTable table)
        {
            if (table == null)
            {
                return null;
            }
            ListDictionary dict = new ListDictionary();
            foreach (KeyValuePair<object, object> kv in m_Lua.GetTableDict(table))
            {
                dict[kv.Key] = kv.Value;
            }
            return dict;
        }

        public void Dispose()
        {
            m_Lua.Dispose();
        }
    }
}
