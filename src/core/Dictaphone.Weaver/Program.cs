using System.IO;
using Dictaphone.Core;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Cecil.Rocks;

namespace Dictaphone.Weaver
{
    // Rewrites a compiled assembly in place so that each of its methods first asks Controller.handleCall.
    class Program
    {
        static void Main(string[] args)
        {
            bool symbols = File.Exists(Path.ChangeExtension(args[0], ".pdb"));
            using (ModuleDefinition module = ModuleDefinition.ReadModule(args[0], new ReaderParameters { ReadWrite = true, ReadSymbols = symbols }))
            {
                MethodReference handleCall = module.ImportReference(typeof(Controller).GetMethod(nameof(Controller.handleCall)));
                foreach (TypeDefinition type in module.GetTypes())
                {
                    foreach (MethodDefinition method in type.Methods)
                    {
                        if (method.HasBody && !method.IsConstructor)
                            hook(method, handleCall);
                    }
                }
                module.Write(new WriterParameters { WriteSymbols = symbols });
            }
        }

        static void hook(MethodDefinition method, MethodReference handleCall)
        {
            MethodBody body = method.Body;
            body.SimplifyMacros();
            ILProcessor il = body.GetILProcessor();
            Instruction original = body.Instructions[0];
            VariableDefinition result = new VariableDefinition(method.Module.TypeSystem.Object);
            body.Variables.Add(result);

            il.InsertBefore(original, il.Create(OpCodes.Ldstr, method.FullName));
            if (method.IsStatic)
                il.InsertBefore(original, il.Create(OpCodes.Ldnull));
            else
                loadBoxed(il, original, body.ThisParameter);
            il.InsertBefore(original, il.Create(OpCodes.Ldc_I4, method.Parameters.Count));
            il.InsertBefore(original, il.Create(OpCodes.Newarr, method.Module.TypeSystem.Object));
            foreach (ParameterDefinition p in method.Parameters)
            {
                il.InsertBefore(original, il.Create(OpCodes.Dup));
                il.InsertBefore(original, il.Create(OpCodes.Ldc_I4, p.Index));
                loadBoxed(il, original, p);
                il.InsertBefore(original, il.Create(OpCodes.Stelem_Ref));
            }
            il.InsertBefore(original, il.Create(OpCodes.Ldloca, result));
            il.InsertBefore(original, il.Create(OpCodes.Call, handleCall));
            il.InsertBefore(original, il.Create(OpCodes.Brfalse, original));
            if (method.ReturnType.MetadataType != MetadataType.Void)
            {
                il.InsertBefore(original, il.Create(OpCodes.Ldloc, result));
                il.InsertBefore(original, il.Create(OpCodes.Unbox_Any, method.ReturnType));
            }
            il.InsertBefore(original, il.Create(OpCodes.Ret));
            body.OptimizeMacros();
        }

        // Pushes the parameter as an object: a reference's value is read, a value type is boxed.
        static void loadBoxed(ILProcessor il, Instruction before, ParameterDefinition p)
        {
            TypeReference type = p.ParameterType;
            il.InsertBefore(before, il.Create(OpCodes.Ldarg, p));
            if (type is ByReferenceType reference)
            {
                type = reference.ElementType;
                il.InsertBefore(before, il.Create(OpCodes.Ldobj, type));
            }
            if (type.IsValueType || type.IsGenericParameter)
                il.InsertBefore(before, il.Create(OpCodes.Box, type));
        }
    }
}
