/*
 * Checks that MaterialFactory caches one material per shader name and names it PostFX - plus the
 * last part of the shader's path. Getting an unknown shader throws ArgumentException. After
 * Dispose the material is destroyed one frame later, and the next Get builds a new one.
 */
using UnityEngine.PostProcessing;

public class MaterialFactoryTests : World
{
    [Fact]
    public void One_material_per_shader_named_after_its_last_part_and_destroyed_on_dispose()
    {
        Host.AddShader("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();

        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));

        factory.Dispose();
        Host.Frame();
        Assert.False(bloom);
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }
}
