// The UniFFI-style ABI: buffers, call status, object handles, the big-endian wire format and CoreError.

use crate::store::Persist;
use std::panic::{catch_unwind, AssertUnwindSafe};
use std::sync::Arc;

/// A byte buffer allocated by Rust (a Vec<u8>). Dropping it frees it, so a buffer received as an
/// argument is freed once read; one handed to C# (return, error_buf, callback argument) is moved out.
#[repr(C)]
pub struct RustBuffer {
    pub capacity: u64,
    pub len: u64,
    pub data: *mut u8,
}

impl RustBuffer {
    pub fn from_vec(v: Vec<u8>) -> Self {
        let mut v = std::mem::ManuallyDrop::new(v);
        RustBuffer { capacity: v.capacity() as u64, len: v.len() as u64, data: v.as_mut_ptr() }
    }
    pub fn into_vec(self) -> Vec<u8> {
        let b = std::mem::ManuallyDrop::new(self);
        if b.data.is_null() {
            return Vec::new();
        }
        unsafe { Vec::from_raw_parts(b.data, b.len as usize, b.capacity as usize) }
    }
}

impl Default for RustBuffer {
    fn default() -> Self {
        RustBuffer { capacity: 0, len: 0, data: std::ptr::null_mut() }
    }
}

impl Drop for RustBuffer {
    fn drop(&mut self) {
        drop(std::mem::take(self).into_vec());
    }
}

#[repr(C)]
pub struct ForeignBytes {
    pub len: i32,
    pub data: *const u8,
}

/// code 0 ok, 1 expected error (error_buf = serialized error), 2 unexpected (error_buf = UTF-8 message).
#[repr(C)]
#[derive(Default)]
pub struct RustCallStatus {
    pub code: i8,
    pub error_buf: RustBuffer,
}

#[no_mangle]
pub extern "C" fn ffi_nv_core_uniffi_contract_version() -> u32 {
    30
}

#[no_mangle]
pub extern "C" fn ffi_nv_core_rustbuffer_alloc(size: u64, st: &mut RustCallStatus) -> RustBuffer {
    call_ok(st, || RustBuffer::from_vec(vec![0; size as usize]))
}

#[no_mangle]
pub extern "C" fn ffi_nv_core_rustbuffer_free(buf: RustBuffer, st: &mut RustCallStatus) {
    call_ok(st, || drop(buf))
}

#[no_mangle]
pub extern "C" fn ffi_nv_core_rustbuffer_from_bytes(bytes: ForeignBytes, st: &mut RustCallStatus) -> RustBuffer {
    call_ok(st, || {
        let n = bytes.len.max(0) as usize;
        let v = if n == 0 { Vec::new() } else { unsafe { std::slice::from_raw_parts(bytes.data, n) }.to_vec() };
        RustBuffer::from_vec(v)
    })
}

#[no_mangle]
pub extern "C" fn ffi_nv_core_rustbuffer_reserve(buf: RustBuffer, additional: u64, st: &mut RustCallStatus) -> RustBuffer {
    call_ok(st, || {
        let mut v = buf.into_vec();
        v.reserve(additional as usize);
        RustBuffer::from_vec(v)
    })
}

// ---- calls ----

/// An error that crosses as code 1 with its serialized form in error_buf.
pub trait FfiError {
    fn write(&self, w: &mut Writer);
}

/// Runs `f`, reporting an Err as code 1 and a panic as code 2 (the value returned then is T::default()).
pub fn call<T: Default, E: FfiError>(st: &mut RustCallStatus, f: impl FnOnce() -> Result<T, E>) -> T {
    let (code, buf) = match catch_unwind(AssertUnwindSafe(f)) {
        Ok(Ok(v)) => return v,
        Ok(Err(e)) => {
            let mut w = Writer::new();
            e.write(&mut w);
            (1, w.0)
        }
        Err(p) => {
            let msg = p.downcast_ref::<&str>().map(|s| s.to_string());
            let msg = msg.or_else(|| p.downcast_ref::<String>().cloned()).unwrap_or_else(|| "panic in nv_core".into());
            (2, msg.into_bytes())
        }
    };
    st.code = code;
    // error_buf arrives zeroed; write without dropping whatever is there.
    unsafe { std::ptr::write(&mut st.error_buf, RustBuffer::from_vec(buf)) };
    T::default()
}

/// `call` for work that cannot fail with a CoreError (panics still become code 2).
pub fn call_ok<T: Default>(st: &mut RustCallStatus, f: impl FnOnce() -> T) -> T {
    call(st, || Ok::<T, CoreError>(f()))
}

/// Defines an exported function running its body inside `call` (body returns Result<ret, CoreError>).
/// `fn name(this: &Type, args..) -> Ret { .. }` is a method: it takes the object handle first and
/// consumes it. Without `this` it is a plain function.
#[macro_export]
macro_rules! export {
    (fn $($f:tt)*) => {
        $crate::export_err!($crate::ffi::CoreError, fn $($f)*);
    };
}

/// Defines an exported function whose body returns Result<ret, $E> (like `export!`, any error).
#[macro_export]
macro_rules! export_err {
    ($E:ty, fn $name:ident($this:ident: &$T:ty $(, $a:ident: $at:ty)* $(,)?) -> $ret:ty $body:block) => {
        #[no_mangle]
        pub extern "C" fn $name(handle: u64, $($a: $at,)* st: &mut $crate::ffi::RustCallStatus) -> $ret {
            $crate::ffi::call(st, move || -> Result<$ret, $E> {
                let arc = $crate::ffi::obj_in::<$T>(handle);
                let $this: &$T = &arc;
                let result: Result<$ret, $E> = $body;
                result
            })
        }
    };
    ($E:ty, fn $name:ident($($a:ident: $at:ty),* $(,)?) -> $ret:ty $body:block) => {
        #[no_mangle]
        pub extern "C" fn $name($($a: $at,)* st: &mut $crate::ffi::RustCallStatus) -> $ret {
            $crate::ffi::call(st, move || -> Result<$ret, $E> { $body })
        }
    };
}

/// Exports `clone_x` / `free_x` for a Rust object type crossing as an Arc handle.
#[macro_export]
macro_rules! object_exports {
    ($clone:ident, $free:ident, $T:ty) => {
        #[no_mangle]
        pub extern "C" fn $clone(handle: u64, st: &mut $crate::ffi::RustCallStatus) -> u64 {
            $crate::ffi::call_ok(st, || $crate::ffi::obj_clone::<$T>(handle))
        }
        #[no_mangle]
        pub extern "C" fn $free(handle: u64, st: &mut $crate::ffi::RustCallStatus) {
            $crate::ffi::call_ok(st, || drop($crate::ffi::obj_in::<$T>(handle)))
        }
    };
}

// ---- object handles: an object crosses as Arc::into_raw ----

/// Hands an object to C#; the returned handle owns one strong reference.
pub fn obj_out<T>(a: Arc<T>) -> u64 {
    Arc::into_raw(a) as u64
}

/// Takes over the reference a handle owns (every call receives a fresh clone and consumes it).
pub fn obj_in<T>(h: u64) -> Arc<T> {
    assert!(h != 0, "null object handle");
    unsafe { Arc::from_raw(h as *const T) }
}

/// Adds a reference to a handle still owned by C#, returning the same handle.
pub fn obj_clone<T>(h: u64) -> u64 {
    assert!(h != 0, "null object handle");
    unsafe { Arc::increment_strong_count(h as *const T) };
    h
}

// ---- wire format (big-endian) ----

#[derive(Default)]
pub struct Writer(pub Vec<u8>);

macro_rules! put_num {
    ($($t:ident),*) => { $( pub fn $t(&mut self, v: $t) -> &mut Self { self.0.extend_from_slice(&v.to_be_bytes()); self } )* };
}
macro_rules! get_num {
    ($($t:ident),*) => { $( pub fn $t(&mut self) -> $t { $t::from_be_bytes(self.take(std::mem::size_of::<$t>()).try_into().unwrap()) } )* };
}

impl Writer {
    pub fn new() -> Self {
        Writer(Vec::new())
    }
    put_num!(u8, i8, u16, i16, u32, i32, u64, i64, f32, f64);
    pub fn bool(&mut self, v: bool) -> &mut Self {
        self.u8(v as u8)
    }
    pub fn str(&mut self, s: &str) -> &mut Self {
        self.bytes(s.as_bytes())
    }
    pub fn opt_str(&mut self, s: Option<&str>) -> &mut Self {
        match s {
            None => self.u8(0),
            Some(s) => self.u8(1).str(s),
        }
    }
    /// i32 length + raw bytes (also the String payload).
    pub fn bytes(&mut self, b: &[u8]) -> &mut Self {
        self.i32(b.len() as i32);
        self.0.extend_from_slice(b);
        self
    }
    /// Any Persist value (Option, Vec, records, ...).
    pub fn put<T: Persist>(&mut self, v: &T) -> &mut Self {
        v.save(self);
        self
    }
}

/// Reads a buffer front to back; reading past the end panics (a malformed buffer is a bug).
pub struct Reader {
    data: Vec<u8>,
    pos: usize,
}

impl Reader {
    pub fn new(data: Vec<u8>) -> Self {
        Reader { data, pos: 0 }
    }
    pub fn at_end(&self) -> bool {
        self.pos >= self.data.len()
    }
    pub fn take(&mut self, n: usize) -> &[u8] {
        assert!(self.data.len() - self.pos >= n, "buffer too short");
        self.pos += n;
        &self.data[self.pos - n..self.pos]
    }
    get_num!(u8, i8, u16, i16, u32, i32, u64, i64, f32, f64);
    pub fn bool(&mut self) -> bool {
        self.u8() != 0
    }
    pub fn bytes(&mut self) -> Vec<u8> {
        let n = self.i32().max(0) as usize;
        self.take(n).to_vec()
    }
    pub fn string(&mut self) -> String {
        utf8(self.bytes())
    }
    pub fn opt_string(&mut self) -> Option<String> {
        self.get()
    }
    pub fn get<T: Persist>(&mut self) -> T {
        T::load(self)
    }
}

fn utf8(v: Vec<u8>) -> String {
    String::from_utf8(v).unwrap_or_else(|e| String::from_utf8_lossy(e.as_bytes()).into_owned())
}

// ---- top-level arguments and returns ----

/// A top-level string argument: raw UTF-8, no length prefix.
pub fn arg_str(rb: RustBuffer) -> String {
    utf8(rb.into_vec())
}
/// A top-level Option<String> argument (serialized).
pub fn arg_opt_str(rb: RustBuffer) -> Option<String> {
    read_buf(rb).get()
}
/// A top-level bytes argument: i32 length + bytes.
pub fn arg_bytes(rb: RustBuffer) -> Vec<u8> {
    read_buf(rb).bytes()
}
/// Any serialized top-level argument (Option, Vec, record, enum).
pub fn arg<T: Persist>(rb: RustBuffer) -> T {
    read_buf(rb).get()
}
pub fn read_buf(rb: RustBuffer) -> Reader {
    Reader::new(rb.into_vec())
}
pub fn arg_bool(b: i8) -> bool {
    b != 0
}

/// A top-level string return: raw UTF-8.
pub fn ret_str(s: &str) -> RustBuffer {
    RustBuffer::from_vec(s.as_bytes().to_vec())
}
pub fn ret_buf(w: Writer) -> RustBuffer {
    RustBuffer::from_vec(w.0)
}
/// Any serialized top-level return (Option, Vec, record, enum).
pub fn ret<T: Persist>(v: &T) -> RustBuffer {
    let mut w = Writer::new();
    v.save(&mut w);
    ret_buf(w)
}
pub fn ret_bytes(b: &[u8]) -> RustBuffer {
    let mut w = Writer::new();
    w.bytes(b);
    ret_buf(w)
}

// ---- CoreError ----

#[derive(Debug, Clone, PartialEq)]
pub enum CoreError {
    InvalidPage(String),
    Network(String),
    Server { status: u16, message: String, code: Option<String> },
    SignedOut,
}

impl CoreError {
    pub fn server(status: u16, message: &str, code: &str) -> Self {
        CoreError::Server { status, message: message.into(), code: Some(code.into()) }
    }
    /// 400 invalid_input
    pub fn invalid(message: &str) -> Self {
        Self::server(400, message, "invalid_input")
    }
    /// 404 not_found ("<what> not found")
    pub fn not_found(what: &str) -> Self {
        Self::server(404, &format!("{what} not found"), "not_found")
    }
    /// 403 forbidden
    pub fn forbidden(message: &str) -> Self {
        Self::server(403, message, "forbidden")
    }
}

impl FfiError for CoreError {
    fn write(&self, w: &mut Writer) {
        match self {
            CoreError::InvalidPage(m) => w.i32(1).str(m),
            CoreError::Network(m) => w.i32(2).str(m),
            CoreError::Server { status, message, code } => w.i32(3).u16(*status).str(message).opt_str(code.as_deref()),
            CoreError::SignedOut => w.i32(4),
        };
    }
}
