namespace Player { public static class DDGameplayScene { public static void Build() { } } }
