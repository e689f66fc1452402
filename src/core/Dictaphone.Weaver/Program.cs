/*
 * Command-line tool that opens args[0] for read and write, walks every type including nested ones,
 * and inserts a prologue ahead of each eligible method's first instruction. The prologue boxes the
 * target and the arguments, calls Controller.handleCall, and either returns the handled result or
 * falls through to the untouched body. Symbols are read and written back only when a .pdb lies
 * beside the assembly.
 */
using System.IO;
using System.Linq;
using Dictaphone.Core;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Cecil.Rocks;

namespace Dictaphone.Weaver
{
    // Rewrites a compiled assembly in place so that each of its methods first asks Controller.handleCall,
    // but for a method with a ref struct or a pointer in its signature, or a by-ref return.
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
                        // Constructors are skipped as well, and an instance method of a ref struct
                        // is excluded through its declaring type.
                        if (method.HasBody && !method.IsConstructor && !method.ReturnType.IsByReference && boxable(method.ReturnType)
                            && (method.IsStatic || boxable(method.DeclaringType)) && method.Parameters.All(p => boxable(p.ParameterType)))
                            hook(method, handleCall);
                    }
                }
                module.Write(new WriterParameters { WriteSymbols = symbols });
            }
        }

        static void hook(MethodDefinition method, MethodReference handleCall)
        {
            MethodBody body = method.Body;
            // Long branch forms keep existing branches in range once the prologue lengthens the
            // body; OptimizeMacros shortens them again at the end.
            body.SimplifyMacros();
            ILProcessor il = body.GetILProcessor();
            Instruction original = body.Instructions[0];
            VariableDefinition result = new VariableDefinition(method.Module.TypeSystem.Object);
            body.Variables.Add(result);

            // Cecil's full name includes the return and parameter types, so each overload gets its
            // own key in the Controller.
            il.InsertBefore(original, il.Create(OpCodes.Ldstr, method.FullName));
            if (method.IsStatic)
                il.InsertBefore(original, il.Create(OpCodes.Ldnull));
            else
                loadBoxed(il, original, body.ThisParameter);
            // The array has one slot per declared parameter, indexed by the zero-based p.Index,
            // with this excluded.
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
            // False jumps to the original first instruction, so the unchanged body runs with its
            // arguments intact.
            il.InsertBefore(original, il.Create(OpCodes.Brfalse, original));
            if (method.ReturnType.MetadataType != MetadataType.Void)
            {
                il.InsertBefore(original, il.Create(OpCodes.Ldloc, result));
                // Unbox.any casts for a reference type and unboxes for a value type, so
                // SimpleRetAction(9) comes back as an int.
                il.InsertBefore(original, il.Create(OpCodes.Unbox_Any, method.ReturnType));
            }
            il.InsertBefore(original, il.Create(OpCodes.Ret));
            body.OptimizeMacros();
        }

        // A ref struct or a pointer can't be boxed to pass through handleCall: a method that has one stays as it is.
        static bool boxable(TypeReference type)
        {
            // A ref or out parameter is judged by the type it refers to.
            if (type is ByReferenceType reference)
                type = reference.ElementType;
            if (type.IsPointer || type.IsFunctionPointer)
                return false;
            try
            {
                // A value type is rejected only when its resolved definition carries
                // IsByRefLikeAttribute, the ref struct marker; a type that can't be resolved is
                // treated as boxable.
                return !type.IsValueType || type.Resolve()?.CustomAttributes.Any(a => a.AttributeType.FullName == "System.Runtime.CompilerServices.IsByRefLikeAttribute") != true;
            }
            catch (AssemblyResolutionException)
            {
                return true;
            }
        }

        // Pushes the parameter as an object: a reference's value is read, a value type is boxed.
        static void loadBoxed(ILProcessor il, Instruction before, ParameterDefinition p)
        {
            TypeReference type = p.ParameterType;
            // For a struct's this, ThisParameter is by-ref, so the struct is copied with ldobj and
            // then boxed.
            il.InsertBefore(before, il.Create(OpCodes.Ldarg, p));
            if (type is ByReferenceType reference)
            {
                type = reference.ElementType;
                il.InsertBefore(before, il.Create(OpCodes.Ldobj, type));
            }
            // Generic parameters are boxed too; box on a reference-type instantiation leaves the
            // reference as it is.
            if (type.IsValueType || type.IsGenericParameter)
                il.InsertBefore(before, il.Create(OpCodes.Box, type));
        }
    }
}
